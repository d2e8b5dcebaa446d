using TELTATRO.Communication.Core.Domain.Model.Parts;
using TELTATRO.Communication.Core.Model;

namespace TELTATRO.Communication.Core.Domain.Services;

public interface IEmailSender
{
    Task<ProviderResponse> SendMessage(EmailMessage emailMessage, IEnumerable<(string FileName, byte[] ContentBytes, string Type)> attachments = null);
}
