/*
 * Models a contact aggregate for unsubscribing. Handle turns an UnsubscribeContact command into
 * one ContactUnsubscribed event without reading or changing the aggregate's state. Apply then
 * copies that event's fields onto the aggregate, so state changes only when the event is applied,
 * not when the command is handled.
 */
using System;
using System.Collections.Generic;
using TELTATRO.CQRS.Core.Base;
using TELTATRO.CQRS.Core.CQRS;
using TELTATRO.Communication.Core.Domain.Commands;
using TELTATRO.Communication.Core.Domain.Events;
using Newtonsoft.Json;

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

        //Commands
        public IEnumerable<DomainEvent> Handle(UnsubscribeContact c)
        {
            // Handling is lazy: the event is produced only when the caller enumerates the result.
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

        //Events
        public void Apply(ContactUnsubscribed e)
        {
            this.AggregateID = e.AggregateID;
            // The event's Email lands in EmailAddress; the other fields keep their names.
            this.EmailAddress = e.Email;
            this.ID = e.ID;
            this.CreatedBy = e.CreatedBy;
            this.Reason = e.Reason;
            this.CampaignID = e.CampaignID;
            this.ContactListID = e.ContactListID;
        }
    }
}
