/*
 * Recipient address and name, subject, and CC addresses for an email, each a single string.
 */
namespace TELTATRO.Communication.Core.Domain.Model.Parts;

public class EmailHeaders
{
    public string ToAddress { get; set; }

    public string ToName { get; set; }

    public string Subject { get; set; }

    public string CCEmails { get; set; }
}
