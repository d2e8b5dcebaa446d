/*
 * Command to unsubscribe an email address, with a reason and contact list and campaign IDs.
 */
using TELTATRO.CQRS.Core.Base;

namespace TELTATRO.Communication.Core.Domain.Commands;

public class UnsubscribeContact : DomainCommand
{
    public string Email { get; set; }

    public string Reason { get; set; }

    public string ContactListID { get; set; }

    public string CampaignID { get; set; }
}
