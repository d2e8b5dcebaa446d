using System;
using System.Collections.Generic;
using TELTATRO.Communication.Core.Domain.Commands;
using TELTATRO.Communication.Core.Domain.Events;
using TELTATRO.CQRS.Core.Base;
using TELTATRO.CQRS.Core.Exceptions;
using TELTATRO.CQRS.Core.CQRS;

namespace TELTATRO.Communication.Core.Domain.Model
{
    public class Contact : Aggregate, IHandleCommand<UnsubscribeContact>, IApplyEvent<ContactUnsubscribed>
    {
        public string EmailAddress { get; set; }
        public Guid ID { get; set; }
        public string CreatedBy { get; set; }
        public string Reason { get; set; }
        public string CampaignID { get; set; }
        public string ContactListID { get; set; }
        
        public IEnumerable<DomainEvent> Handle(UnsubscribeContact c)
        {
            yield return new ContactUnsubscribed
            {
                AggregateID = c.AggregateID,
                ID = c.ID,
                CreatedBy = c.CreatedBy,
                Email = c.Email,
                Reason = c.Reason,
                CampaignID = c.CampaignID,
                ContactListID = c.ContactListID
            };
        }

        public void Apply(ContactUnsubscribed e)
        {
            AggregateID = e.AggregateID;
            EmailAddress = e.Email;
            ID = e.ID;
            CreatedBy = e.CreatedBy;
            Reason = e.Reason;
            CampaignID = e.CampaignID;
            ContactListID = e.ContactListID;

        }
    }
}
