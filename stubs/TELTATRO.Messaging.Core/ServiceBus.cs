// Stand-in for the TELTATRO.Messaging.Core service-bus contracts (not served by any registry here),
// with an in-memory publisher factory standing in for the message bus.
using System.Collections.Concurrent;
using Newtonsoft.Json;
using TELTATRO.Messaging.Core.ServiceBus.Configuration;

namespace TELTATRO.Messaging.Core.ServiceBus.Configuration
{
    /// <summary>The services whose queues a message can be published to.</summary>
    public enum KnownService
    {
        Saga,
        Communication,
        LegacyService,
    }

    public class MessagingConfiguration
    {
        public string ChannelName { get; set; }
    }
}

namespace TELTATRO.Messaging.Core.ServiceBus
{
    public class EnqueueTaskResponse
    {
        public bool WasSuccessful { get; set; }
        public string? Message { get; set; }
    }

    public interface IMessagePublisher
    {
        string MessageExchangePublishersChannelName { get; }

        Task<EnqueueTaskResponse> EnqueueMessage(object messageBody, TypeNameHandling typeNameHandling = TypeNameHandling.All);
    }

    public interface IMessagePublisher<TMessageType> : IMessagePublisher
    {
        Task<EnqueueTaskResponse> EnqueueMessage(TMessageType messageBody, TypeNameHandling typeNameHandling = TypeNameHandling.All);

        Task<EnqueueTaskResponse> EnqueueMessage(IList<TMessageType> messageBodies, TypeNameHandling typeNameHandling = TypeNameHandling.All);

        Task<EnqueueTaskResponse> EnqueueMessage(TMessageType messageBody, DateTime? scheduledEnqueueTimeUtc, TypeNameHandling typeNameHandling = TypeNameHandling.All);

        Task<EnqueueTaskResponse> IMessagePublisher.EnqueueMessage(object messageBody, TypeNameHandling typeNameHandling)
            => EnqueueMessage((TMessageType)messageBody, typeNameHandling);
    }

    public interface IServiceBusPublisherFactory<TMessageType>
    {
        IMessagePublisher<TMessageType> CreateMessagePublisher(KnownService knownService, bool useRoutingSlipWorkflows = false);

        IMessagePublisher<TMessageType> CreateMessagePublisher(MessagingConfiguration serviceMessagingConfiguration);

        IMessagePublisher<TMessageType> CreateMessagePublisher(string forChannelName);
    }

    /// <summary>
    /// Stands in for the message bus: each message is serialised as JSON, kept under its channel
    /// and written to the console as one line; every enqueue succeeds.
    /// </summary>
    public sealed class InMemoryServiceBusPublisherFactory<TMessageType> : IServiceBusPublisherFactory<TMessageType>
    {
        private readonly ConcurrentDictionary<string, ConcurrentQueue<string>> _channels = new();

        /// <summary>The JSON of every message published to the channel, oldest first.</summary>
        public IReadOnlyCollection<string> MessagesOn(string channelName)
            => _channels.TryGetValue(channelName, out var queue) ? queue.ToArray() : [];

        public IMessagePublisher<TMessageType> CreateMessagePublisher(KnownService knownService, bool useRoutingSlipWorkflows = false)
            => CreateMessagePublisher(knownService.ToString());

        public IMessagePublisher<TMessageType> CreateMessagePublisher(MessagingConfiguration serviceMessagingConfiguration)
            => CreateMessagePublisher(serviceMessagingConfiguration.ChannelName);

        public IMessagePublisher<TMessageType> CreateMessagePublisher(string forChannelName)
            => new Publisher(forChannelName, _channels.GetOrAdd(forChannelName, _ => new ConcurrentQueue<string>()));

        private sealed class Publisher(string channelName, ConcurrentQueue<string> queue) : IMessagePublisher<TMessageType>
        {
            public string MessageExchangePublishersChannelName => channelName;

            public Task<EnqueueTaskResponse> EnqueueMessage(TMessageType messageBody, TypeNameHandling typeNameHandling = TypeNameHandling.All)
                => EnqueueMessage(messageBody, null, typeNameHandling);

            public async Task<EnqueueTaskResponse> EnqueueMessage(IList<TMessageType> messageBodies, TypeNameHandling typeNameHandling = TypeNameHandling.All)
            {
                foreach (var messageBody in messageBodies)
                    await EnqueueMessage(messageBody, null, typeNameHandling);
                return new EnqueueTaskResponse { WasSuccessful = true, Message = $"{messageBodies.Count} queued on {channelName}" };
            }

            public Task<EnqueueTaskResponse> EnqueueMessage(TMessageType messageBody, DateTime? scheduledEnqueueTimeUtc, TypeNameHandling typeNameHandling = TypeNameHandling.All)
            {
                var json = JsonConvert.SerializeObject(messageBody, new JsonSerializerSettings { TypeNameHandling = typeNameHandling });
                queue.Enqueue(json);
                Console.WriteLine($"[bus] {channelName}{(scheduledEnqueueTimeUtc is null ? "" : $" at {scheduledEnqueueTimeUtc:O}")}: {json}");
                return Task.FromResult(new EnqueueTaskResponse { WasSuccessful = true, Message = $"Queued on {channelName}" });
            }
        }
    }
}
