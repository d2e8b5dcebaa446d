using TELTATRO.Common.Logging;
using TELTATRO.Communication.Contracts;
using TELTATRO.Communication.Contracts.Parts;
using TELTATRO.Messaging.Core.ServiceBus;
using TELTATRO.Messaging.Core.ServiceBus.Configuration;
using TELTATRO.Messaging.Core.Workflow;
using TELTATRO.Messaging.Core.Workflow.Parameters;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace TELTATRO.Communication.Core.ApplicationServices
{
    /// <summary>
    /// Hands SMS requests to the communication service as workflow jobs; nothing is sent here, and
    /// a failed hand-off is logged, not thrown.
    /// </summary>
    public class QuickSMSSender : IQuickSMSSender
    {
        private readonly IServiceBusPublisherFactory<Saga> _serviceBusPublisherFactory;
        private readonly IErrorLogger _errorLogger;

        public QuickSMSSender(
            IServiceBusPublisherFactory<Saga> serviceBusPublisherFactory,
            IErrorLogger errorLogger)
        {
            _serviceBusPublisherFactory = serviceBusPublisherFactory;
            _errorLogger = errorLogger;
        }

        /// <summary>
        /// Trims the tenant code so padded codes map to the same tenant; a null code stays null.
        /// </summary>
        public async Task SendPlainSMS(string tenantCode, string messageContent, string toMobile, string imageURL = null)
        {
            tenantCode = tenantCode?.Trim();

            // This message object is built but never published; only the saga below is queued.
            var message = new SendSMS
            {
                ID = System.Guid.NewGuid(),
                Content = messageContent,
                ToMobile = toMobile,
                IncludedImageURL = imageURL,
            };

            // The provider code is fixed in the task parameters, so this path always asks for that
            // provider.
            var saga = new SagaBuilder().
                 CreateSaga("SendSMS", tenantCode)
                .AddSendSMSTask(
                SMSTaskParameters.CreateForSendSMSTask(tenantCode, toMobile, messageContent, "Twilio", imageURL))
                .Build();

            // TypeNameHandling.All writes .NET type names into the payload, which the receiver
            // needs to rebuild the concrete task types.
            var publishResult = await _serviceBusPublisherFactory.CreateMessagePublisher(KnownService.Communication, true)
                .EnqueueMessage(saga, TypeNameHandling.All);

            if (publishResult.WasSuccessful is false)
            {
                // The log line includes the recipient number and full message text.
                _errorLogger.AddToErrorLog($"Could not SendSMS() to {toMobile} with content '{messageContent}': {publishResult.Message}", LogMetaData.Create(tenantCode));
            }
        }

        /// <summary>
        /// Queues one job that first builds the text from a template and then sends it.
        /// </summary>
        public async Task SendSMSWithTemplate(string tenantCode, string templateFriendlyID, System.Collections.Generic.IDictionary<string, object> mergeFieldValues, string toMobile, string imageURL = null)
        {
            tenantCode = tenantCode?.Trim();

            var message = new BuildAndSendSMS
            {
                ID = System.Guid.NewGuid(),
                TenantCode = tenantCode,
                DocumentParametersSource = new DocumentBuilder.Contracts.DocumentParametersSource(true)
                {
                    Group = tenantCode,
                    TemplateFriendlyID = templateFriendlyID,
                    MergeFieldValues = new System.Collections.Generic.Dictionary<string, object>(mergeFieldValues)
                },
                SMSParametersSource = new SMSParametersSource
                {
                    ToMobile = toMobile,
                    IncludedImageURL = imageURL
                }
            };

            var saga = new SagaBuilder().
             CreateSaga("BuildDocumentAndSendSMS", message.TenantCode)
           .AddBuildDocumentAndSendSMSTask(message)
           .Build();

            var publishResult = await _serviceBusPublisherFactory.CreateMessagePublisher(KnownService.Communication, true)
                  .EnqueueMessage(saga, TypeNameHandling.All);

            if (publishResult.WasSuccessful is false)
            {
                _errorLogger.AddToErrorLog($"Could not SendSMS() to {toMobile} for template '{templateFriendlyID}': {publishResult.Message}", LogMetaData.Create(tenantCode));
            }
        }
    }
}
