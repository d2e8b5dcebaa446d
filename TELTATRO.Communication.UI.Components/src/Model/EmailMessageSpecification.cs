using System.ComponentModel.DataAnnotations;
using TELTATRO.Communication.UI.Components.CustomValidation;

namespace TELTATRO.Communication.UI.Components.Model;

/// <summary>
/// What the NewEmail form edits: recipients, subject, content and the attachments it starts with.
/// </summary>
public class EmailMessageSpecification
{
    public string? TemplateFriendlyID { get; set; }

    [Required(ErrorMessage = "Required"), MinLength(1, ErrorMessage = "Required")]
    [AllItemsAreValidEmails(ErrorMessage = "Please, provide a valid email address.")]
    public List<string>? ToAddresses { get; set; }

    [AllItemsAreValidEmails(ErrorMessage = "Please, provide a valid email address.")]
    public List<string>? CcAddresses { get; set; }

    [AllItemsAreValidEmails(ErrorMessage = "Please, provide a valid email address.")]
    public List<string>? BccAddresses { get; set; }

    [Required(ErrorMessage = "Required")]
    public string? Subject { get; set; }

    [Required(ErrorMessage = "Required")]
    public string? Content { get; set; }

    /// <summary>
    /// Shown as attachments when the form first renders; the user may remove them before sending.
    /// </summary>
    public List<FileAttachment>? InitialFileAttachments { get; set; }
}
