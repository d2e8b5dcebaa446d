using System.Collections.Generic;
using System.Linq;
using TELTATRO.Communication.Contracts;
using TELTATRO.Communication.Core.Model;
using TELTATRO.Communication.Core.Validators;

namespace TELTATRO.Communication.Core.Extensions
{
    public static class CommandExtensions
    {
        public static TextMessage ToSMSMessage(this BuildAndSendSMS buildAndSendSMS, string content)
        {
            return new TextMessage
            {
                TemplateName = buildAndSendSMS.DocumentParametersSource.TemplateFriendlyID,
                ToMobile = buildAndSendSMS.SMSParametersSource.ToMobile,
                Content = content,
                PreferredProviderCode = buildAndSendSMS.SMSParametersSource.PreferredProviderCode,
                IncludedImageURL = buildAndSendSMS.SMSParametersSource.IncludedImageURL
            };
        }

        public static TextMessage ToSMSMessage(this SendSMS sendSMS)
        {
            return new TextMessage
            {
                ToMobile = sendSMS.ToMobile,
                Content = sendSMS.Content,
                PreferredProviderCode = sendSMS.PreferredProviderCode,
                IncludedImageURL = sendSMS.IncludedImageURL
            };
        }

        public static EmailMessage ToEmailMessage(this BuildAndSendEmail buildAndSendEmail, string content)
        {
            return new EmailMessage
            {
                _id = buildAndSendEmail.ID,
                TenantCode = buildAndSendEmail.TenantCode?.Trim(),
                Subject = buildAndSendEmail.EmailParametersSource.Subject,
                TemplateFriendlyID = buildAndSendEmail.DocumentParametersSource.TemplateFriendlyID,
                ToAddress = buildAndSendEmail.EmailParametersSource.ToAddress,
                ToName = buildAndSendEmail.EmailParametersSource.ToName,
                Content = content,
                CCEmails = buildAndSendEmail.EmailParametersSource.CCEmails,
                BCCEmail = buildAndSendEmail.EmailParametersSource.BCCEmail,
                FromAddress = buildAndSendEmail.EmailParametersSource.FromAddress,
                FromName = buildAndSendEmail.EmailParametersSource.FromName
            };
        }

        public static IEnumerable<EmailMessage> ToEmailMessages(this BuildAndSendEmail buildAndSendEmail, string content, string[] toAddresses)
        {
            var validToAddresses = toAddresses.Select(q => q?.Trim()).Where(w => !string.IsNullOrEmpty(w) && w.IsValidEmailAddress());
            
            foreach (var toAddress in validToAddresses)
            {
                yield return new EmailMessage
                {
                    _id = buildAndSendEmail.ID,
                    TenantCode = buildAndSendEmail.TenantCode?.Trim(),
                    Subject = buildAndSendEmail.EmailParametersSource.Subject,
                    TemplateFriendlyID = buildAndSendEmail.DocumentParametersSource.TemplateFriendlyID,
                    ToAddress = toAddress,
                    ToName = buildAndSendEmail.EmailParametersSource.ToName,
                    Content = content,
                    CCEmails = buildAndSendEmail.EmailParametersSource.CCEmails,
                    BCCEmail = buildAndSendEmail.EmailParametersSource.BCCEmail,
                    FromAddress = buildAndSendEmail.EmailParametersSource.FromAddress,
                    FromName = buildAndSendEmail.EmailParametersSource.FromName
                };
            }
        }
    }
}
