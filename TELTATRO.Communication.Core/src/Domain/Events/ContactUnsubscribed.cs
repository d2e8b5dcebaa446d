/*
 * Event saying an email address was unsubscribed. Only Email carries the data-annotation Required
 * attribute.
 */
using System.ComponentModel.DataAnnotations;
using TELTATRO.CQRS.Core.Base;

namespace TELTATRO.Communication.Core.Domain.Events;

public class ContactUnsubscribed : DomainEvent
{
    [Required]
    public string Email { get; set; }

    public string Reason { get; set; }

    public string ContactListID { get; set; }

    public string CampaignID { get; set; }
}
