/*
 * Supplies saga publishers that cannot send anything. All three factory overloads ignore their
 * arguments and return a new NotConfiguredPublisher. That publisher's channel name is a fixed
 * placeholder, and each of its enqueue overloads throws NotSupportedException with the shared
 * Reason text. Creating a publisher therefore succeeds, and the failure appears only at the first
 * enqueue call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TELTATRO.Messaging.Core.ServiceBus;
using TELTATRO.Messaging.Core.ServiceBus.Configuration;
using TELTATRO.Messaging.Core.Workflow;
using Newtonsoft.Json;

namespace TELTATRO.Communication.UI.Components;

/// <summary>
/// Fails-loud fallback for <see cref="IServiceBusPublisherFactory{TMessageType}"/>.
///
/// It never publishes: every enqueue fails loudly, with a reason, instead of
/// failing obscurely. A production shell registering a real publisher factory
/// overrides this.
/// </summary>
internal sealed class NotConfiguredSagaPublisherFactory : IServiceBusPublisherFactory<Saga>
{
    /// <summary>
    /// Shared by every enqueue overload, so the exception message is the same whichever overload a
    /// caller hits.
    /// </summary>
    private const string Reason =
        "No message bus is configured in this shell — saga publishing is disabled. " +
        "A production shell registers a real RabbitMQ/Azure Service Bus publisher.";

    public IMessagePublisher<Saga> CreateMessagePublisher(KnownService knownService, bool useRoutingSlipWorkflows)
        => new NotConfiguredPublisher();

    public IMessagePublisher<Saga> CreateMessagePublisher(MessagingConfiguration serviceMessagingConfiguration)
        => new NotConfiguredPublisher();

    public IMessagePublisher<Saga> CreateMessagePublisher(string forChannelName)
        => new NotConfiguredPublisher();

    private sealed class NotConfiguredPublisher : IMessagePublisher<Saga>
    {
        /// <summary>
        /// Returns a readable placeholder rather than throwing, so code that only logs or displays
        /// the channel name keeps working.
        /// </summary>
        public string MessageExchangePublishersChannelName => "(no message bus configured)";

        /// <summary>
        /// Throws synchronously instead of returning a faulted task, so the exception is raised at
        /// the call itself, before any await.
        /// </summary>
        public Task<EnqueueTaskResponse> EnqueueMessage(Saga messageBody,
            TypeNameHandling typeNameHandlingOnSerialization = TypeNameHandling.All)
            => throw new System.NotSupportedException(Reason);

        public Task<EnqueueTaskResponse> EnqueueMessage(IList<Saga> messageBodies,
            TypeNameHandling typeNameHandlingOnSerialization = TypeNameHandling.All)
            => throw new System.NotSupportedException(Reason);

        public Task<EnqueueTaskResponse> EnqueueMessage(Saga messageBody, System.DateTime? scheduledEnqueueTimeUtc,
            TypeNameHandling typeNameHandlingOnSerialization = TypeNameHandling.All)
            => throw new System.NotSupportedException(Reason);
    }
}
