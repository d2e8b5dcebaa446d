using System;
using System.Linq;
using System.Threading.Tasks;
using TELTATRO.CQRS.Core.ReadModel;
using TELTATRO.Communication.Core.Enums;
using TELTATRO.Communication.Core.Domain.Events;
using TELTATRO.Communication.Core.Model;
using TELTATRO.Communication.Core.Repositories;
using TELTATRO.Common.Logging;

namespace TELTATRO.Communication.Core.Domain.ReadModel.WriteHandlers
{
    public class UnsubscribeContactHandler : ISubscribeToAsync<ContactUnsubscribed>
    {
        private readonly ISuppressListRepository _suppressListRepository;
        private readonly IErrorLogger _errorLogger;

        public UnsubscribeContactHandler(
            ISuppressListRepository suppressListRepository,
            IErrorLogger errorLogger
        )
        {
            _suppressListRepository = suppressListRepository;
            _errorLogger = errorLogger;
        }

        public async Task Apply(ContactUnsubscribed e, string tenantCode)
        {
            try
            {
                var exists = await _suppressListRepository.GetBy("Email", e.Email);
                if (exists != null && exists.Count() > 0) throw new Exception("You have already unsubscribed.");
                
                var suppress = new SuppressList();
                suppress.Email = e.Email;
                suppress.ProviderType = CommunicationChannelType.Email.ToString();
                suppress.IsArchived = false;
                suppress.CampaignID = e.CampaignID;
                suppress.ContactListID = e.ContactListID;
                

                await _suppressListRepository.Create(suppress);
            }
            catch (Exception err)
            {
                _errorLogger.AddToErrorLog(err, LogMetaData.Create(tenantCode));
            }
        }
    }
}
