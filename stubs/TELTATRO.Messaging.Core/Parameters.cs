// Stand-in for the TELTATRO.Messaging.Core task parameter types (not served by any registry here).
using System.Security.Cryptography;
using System.Text;
using TELTATRO.Communication.Contracts;
using TELTATRO.Messaging.Core.Workflow.Parameters;

namespace TELTATRO.Messaging.Core.Workflow.Parameters
{
    public class SMSTaskParameters
    {
        public string? TenantCode { get; set; }
        public string? ToMobile { get; set; }
        public string? Content { get; set; }
        public string? PreferredProviderCode { get; set; }
        public string? IncludedImageURL { get; set; }

        public static SMSTaskParameters CreateForSendSMSTask(string? tenantCode, string? toMobile, string? content, string? preferredProviderCode, string? includedImageURL)
            => new()
            {
                TenantCode = tenantCode,
                ToMobile = toMobile,
                Content = content,
                PreferredProviderCode = preferredProviderCode,
                IncludedImageURL = includedImageURL,
            };
    }

    /// <summary>The build-and-send-email request as a task's parameters.</summary>
    public class BuildDocumentAndSendEmailTaskParameters : BuildAndSendEmail
    {
    }

    public enum EmailTaskAttachmentRepresentationType
    {
        Base64,
    }

    public class EmailTaskAttachment
    {
        public string Attachment { get; set; }
        public string AttachmentContentType { get; set; }
        public string AttachmentFileName { get; set; }
        public EmailTaskAttachmentRepresentationType AttachmentRepresentationType { get; set; }
    }

    public class EmailTaskParameters
    {
        public string Task { get; set; }
        public string? TenantCode { get; set; }
        public string? NotifyActorID { get; set; }
        public string? ToAddresses { get; set; }
        public string? Subject { get; set; }
        public string? Content { get; set; }
        public string? TemplateFriendlyID { get; set; }
        public string? CCAddresses { get; set; }
        public string? BCCAddresses { get; set; }
        public string? FromName { get; set; }
        public string? FromAddress { get; set; }
        public string? UserName { get; set; }

        /// <summary>AES-256 with the 32-symbol key: Base64 of the random IV followed by the cipher text.</summary>
        public string? EncryptedPassword { get; set; }
        public EmailTaskAttachment[] Attachments { get; set; } = [];

        public static EmailTaskParameters Create(string task, string? tenantCode, string? notifyActorID, string? toAddresses, string? subject, string? content,
            string? templateFriendlyID, string? ccAddresses, string? bccAddresses, string? fromName, string? fromAddress,
            string? userName, string? password, string? encryptionKey, EmailTaskAttachment[]? attachments)
            => new()
            {
                Task = task,
                TenantCode = tenantCode,
                NotifyActorID = notifyActorID,
                ToAddresses = toAddresses,
                Subject = subject,
                Content = content,
                TemplateFriendlyID = templateFriendlyID,
                CCAddresses = ccAddresses,
                BCCAddresses = bccAddresses,
                FromName = fromName,
                FromAddress = fromAddress,
                UserName = userName,
                EncryptedPassword = password is null ? null : Encrypt(password, encryptionKey),
                Attachments = attachments ?? [],
            };

        private static string Encrypt(string plainText, string? key)
        {
            using var aes = Aes.Create();
            aes.Key = Encoding.UTF8.GetBytes(key ?? throw new ArgumentNullException(nameof(key)));
            var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);
            return Convert.ToBase64String([.. aes.IV, .. cipher]);
        }
    }
}

namespace TELTATRO.Messaging.Core.Workflow.BuilderExtensions
{
    public static class SagaBuilderExtensions
    {
        public static SagaBuilder AddSendEmailTask(this SagaBuilder builder, EmailTaskParameters parameters)
            => builder.AddTask("SendEmail", parameters);
    }
}
