/*
 * Maps build-and-send and send commands onto the TextMessage and EmailMessage models. The SMS
 * mappers copy recipient, provider and image fields, and the build variant also takes rendered
 * content and the template id. The email mappers copy subject, sender, copies and template from
 * the command's parameter sources and trim the tenant code. ToEmailMessages yields one message per
 * valid recipient, all sharing the command's ID.
 */
using TELTATRO.Communication.Contracts;
using TELTATRO.Communication.Core.Model;
using TELTATRO.Communication.Core.Validators;
using System.Linq;
using System.Collections.Generic;

namespace TELTATRO.Communication.Core.Extensions;

public static class CommandExtensions
{
    /// <summary>
    /// Content is passed in rather than read from the command, so the caller renders it first;
    /// TemplateName comes from the document source's TemplateFriendlyID.
    /// </summary>
    public static TextMessage ToSMSMessage(this BuildAndSendSMS buildAndSendSMS, string content)
    {
        return new TextMessage
        {
            TemplateName = buildAndSendSMS.DocumentParametersSource.TemplateFriendlyID, 
            ToMobile =  buildAndSendSMS.SMSParametersSource.ToMobile,
            Content = content,
            PreferredProviderCode = buildAndSendSMS.SMSParametersSource.PreferredProviderCode,
            IncludedImageURL = buildAndSendSMS.SMSParametersSource.IncludedImageURL
        };
    }

    /// <summary>
    /// No template name is set, so TemplateName stays null for plain sends.
    /// </summary>
    public static TextMessage ToSMSMessage(this SendSMS sendSMS)
    {
        return new TextMessage
        {                
            ToMobile =  sendSMS.ToMobile,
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
        foreach (var toAddress in toAddresses.Select(addr => addr?.Trim()))
        {
            // Blank segments and malformed addresses are not recipients; skip them.
            if (string.IsNullOrEmpty(toAddress) || !toAddress.IsValidEmailAddress())
                continue;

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
