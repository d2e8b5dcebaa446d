/*
 * Persisted email record holding the addressing, content and template of one send, keyed by an
 * explicitly assigned Guid. Data annotations mark subject, recipient and sender as required, and
 * check address format on recipient, sender and both copy fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using TELTATRO.Data.Core;
using TELTATRO.Data.Core.DapperContrib;

namespace TELTATRO.Communication.Core.Model;

public class EmailMessage : PersistableEntityMinimal
{
    /// <summary>
    /// ExplicitKey means the caller supplies _id; the override only forwards to the base property.
    /// </summary>
    [ExplicitKey]
    public override Guid _id
    {
        get => base._id;
        set => base._id = value;
    }
    public bool IsArchived { get; set; }
    // Processing tenant.
    public string TenantCode { get; set; }
    /// <summary>
    /// These annotations take effect only where a data-annotation validator is run on the object.
    /// </summary>
    [Required(ErrorMessage = "Required")]
    public string Subject { get; set; }
    public string TemplateFriendlyID { get; set; }
    [Required(ErrorMessage = "Required"), EmailAddress(ErrorMessage = "Please, provide a valid email address.")]
    public string ToAddress { get; set; }
    public string ToName { get; set; }
    public string Content { get; set; }

    [EmailAddress(ErrorMessage = "Please, provide a valid email address.")]
    public string CCEmails { get; set; }

    [EmailAddress(ErrorMessage = "Please, provide a valid email address.")]
    public string BCCEmail { get; set; }

    [Required(ErrorMessage = "Required"), EmailAddress(ErrorMessage = "Please, provide a valid email address.")]
    public string FromAddress { get; set; }

    public string FromName { get; set; }
        
    public string EmailServerUsername { get; set; }
    public string EmailServerPassword { get; set; }
}
