/*
 * Reacts to ContactUnsubscribed events by adding the email to the suppress list. It looks up
 * existing rows by email, and only when none exist does it create an unarchived Email-channel row
 * carrying the event's campaign, contact list and reason. A match raises an exception that the
 * catch block logs under the tenant code, so a repeat unsubscribe is logged rather than stored
 * twice.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TELTATRO.Communication.Core.Domain.Events;
using TELTATRO.Communication.Core.Enums;
using TELTATRO.Communication.Core.Model;
using TELTATRO.CQRS.Core.ReadModel;
using TELTATRO.Common.Logging;
using TELTATRO.Communication.Core.Repositories;

namespace TELTATRO.Communication.Core.Domain.ReadModel.WriteHandlers
{
    public class UnsubscribeContactHandler : ISubscribeToAsync<ContactUnsubscribed>
    {
        private readonly ISuppressListRepository _suppressListRepository;
        private readonly IErrorLogger _errorLogger;

        public UnsubscribeContactHandler(ISuppressListRepository suppressListRepository, IErrorLogger errorLogger)
        {
            _suppressListRepository = suppressListRepository;
            _errorLogger = errorLogger;
        }

        public async Task Apply(ContactUnsubscribed e, string tenantCode)
        {
            try
            {
                // The lookup matches on email alone, so a prior entry from any campaign or contact
                // list counts as a match.
                var items = await _suppressListRepository.GetBy("Email", e.Email);

                // A null result is treated the same as no match.
                if (items != null && items.Count() > 0)
                {
                    throw new Exception("You have already unsubscribed.");
                }

                SuppressList suppressList = new SuppressList();
                suppressList.Email = e.Email;
                // The channel is stored as the enum member's name text.
                suppressList.ProviderType = CommunicationChannelType.Email.ToString();
                suppressList.IsArchived = false;
                suppressList.CampaignID = e.CampaignID;
                suppressList.ContactListID = e.ContactListID;
                suppressList.Reason = e.Reason;
                await _suppressListRepository.Create(suppressList);
            }
            catch (Exception ex)
            {
                // Every failure, repository errors included, is logged and swallowed, so this
                // handler never fails the event.
                _errorLogger.AddToErrorLog(ex, LogMetaData.Create(tenantCode));
            }
        }
    }
}
