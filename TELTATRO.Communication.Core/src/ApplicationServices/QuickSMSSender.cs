/*
 * Turns an SMS request into a saga and enqueues it on the saga service bus channel, leaving the
 * actual building and sending to whatever consumes that queue. Each public method trims the tenant
 * code, builds a saga holding one task, asks the factory for a KnownService.Saga publisher and
 * enqueues with TypeNameHandling.All. An unsuccessful enqueue response is written to the error log
 * with the tenant code as metadata, and the method still completes normally. The two injected
 * dependencies are the only state shared between calls.
 */
using TELTATRO.Common.Logging;
using TELTATRO.Communication.Contracts;
using TELTATRO.Communication.Contracts.Parts;
using TELTATRO.Messaging.Core.ServiceBus;
using TELTATRO.Messaging.Core.ServiceBus.Configuration;
using TELTATRO.Messaging.Core.Workflow;
using TELTATRO.Messaging.Core.Workflow.Parameters;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace TELTATRO.Communication.Core.ApplicationServices;
/// <summary>
/// Hands SMS requests to the communication service as workflow jobs; nothing is sent here, and
/// a failed hand-off is logged, not thrown.
/// </summary>
public class QuickSMSSender : IQuickSMSSender
{
    /// <summary>
    /// Each send asks this factory for a fresh saga-channel publisher instead of keeping one in a
    /// field.
    /// </summary>
    private readonly IServiceBusPublisherFactory<Saga> _serviceBusPublisherFactory;
    private readonly IErrorLogger _errorLogger;

    public QuickSMSSender(IServiceBusPublisherFactory<Saga> serviceBusPublisherFactory, IErrorLogger errorLogger)
    {
        _serviceBusPublisherFactory = serviceBusPublisherFactory;
        _errorLogger = errorLogger;
    }

    /// <summary>
    /// Trims the tenant code so padded codes map to the same tenant; a null code stays null.
    /// </summary>
    public async Task SendPlainSMS(string tenantCode, string messageContent, string toMobile, string? imageURL = null)
    {
        tenantCode = tenantCode?.Trim();

        SendSMS request = new()
        {
            ID = Guid.NewGuid(),
            TenantCode = tenantCode,
            Content = messageContent,
            ToMobile = toMobile,
            IncludedImageURL = imageURL,
        };

        // The saga is named "SendSMS" and tagged with the tenant; its one task carries the number,
        // text, optional image URL and the provider name "Twilio".
        Saga saga = new SagaBuilder()
          .CreateSaga("SendSMS", tenantCode)
          .AddSendSMSTask(SMSTaskParameters.CreateForSendSMSTask(tenantCode, toMobile, messageContent, "Twilio", imageURL))
          .Build();

        var sagaChannel = _serviceBusPublisherFactory.CreateMessagePublisher(KnownService.Saga);
        // TypeNameHandling.All makes Newtonsoft write .NET type names into the JSON, so the
        // consumer can rebuild the concrete saga and task types.
        var enqueueResponse = await sagaChannel.EnqueueMessage(saga, typeNameHandling: TypeNameHandling.All);

        // Callers cannot tell that the hand-off failed; the log entry records the recipient, the
        // full message text and the bus's failure message.
        if (!enqueueResponse.WasSuccessful)
        {
            _errorLogger.AddToErrorLog($"Could not SendSMS() to {toMobile} with content '{messageContent}': {enqueueResponse.Message}", LogMetaData.Create(tenantCode));
        }
    }

    /// <summary>
    /// Queues one job that first builds the text from a template and then sends it.
    /// </summary>
    public async Task SendSMSWithTemplate(string tenantCode, string templateFriendlyID, IDictionary<string, object> mergeFieldValues, string toMobile, string? imageURL = null)
    {
        tenantCode = tenantCode?.Trim();

        var request = new TELTATRO.Communication.Contracts.BuildAndSendSMS
        {
            ID = Guid.NewGuid(),
            TenantCode = tenantCode,
            DocumentParametersSource = new DocumentBuilder.Contracts.DocumentParametersSource(true)
            {
                Group = tenantCode,
                TemplateFriendlyID = templateFriendlyID,
                MergeFieldValues = new Dictionary<string, object>(mergeFieldValues),
            },
            SMSParametersSource = new SMSParametersSource()
            {
                ToMobile = toMobile,
                IncludedImageURL = imageURL,
            },
        };

        // request.TenantCode already holds the trimmed code, and the whole request becomes a
        // single build-and-send task.
        Saga saga = new SagaBuilder()
          .CreateSaga("BuildDocumentAndSendSMS", request.TenantCode)
          .AddBuildDocumentAndSendSMSTask(request)
          .Build();

        var sagaChannel = _serviceBusPublisherFactory.CreateMessagePublisher(KnownService.Saga);
        var enqueueResponse = await sagaChannel.EnqueueMessage(saga, typeNameHandling: TypeNameHandling.All);

        if (!enqueueResponse.WasSuccessful)
        {
            _errorLogger.AddToErrorLog($"Could not SendSMS() to {toMobile} for template '{templateFriendlyID}': {enqueueResponse.Message}", LogMetaData.Create(tenantCode));
        }
    }
}
