/*
 * Holds subject, recipient, copy and sender fields plus a recipient-list URL and key, all as
 * nullable strings with no format enforced.
 */
namespace TELTATRO.Communication.Contracts.Parts;

public class EmailParametersSource
{
    public string? Subject { get; set; }
    public string? ToAddress { get; set; }
    public string? ToName { get; set; }
    public string? CCEmails { get; set; }
    public string? BCCEmail { get; set; }
    public string? FromAddress { get; set; }
    public string? FromName { get; set; }
    public string? RecipientListFromAPIURL { get; set; }

    public string? RecipientListFromAPIAccessKey { get; set; }
}
