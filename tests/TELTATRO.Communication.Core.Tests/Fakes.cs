/*
 * Fakes for the logger, repositories, bus and SMS providers that record what the code under test
 * hands them, so tests can assert on it. Every log level lands in one Entries list, and exceptions
 * are kept by their Message, so tests match text without caring which level was used.
 */
using TELTATRO.Common.Logging;
using TELTATRO.Communication.Core.Domain.Model.Parts;
using TELTATRO.Communication.Core.Model;
using TELTATRO.Communication.Core.Repositories;
using TELTATRO.Messaging.Core.ServiceBus;
using TELTATRO.Messaging.Core.ServiceBus.Configuration;
using Newtonsoft.Json;

namespace TELTATRO.Communication.Core.Tests;

public sealed class RecordingErrorLogger : IErrorLogger
{
    public List<string> Entries { get; } = [];
    public void AddToErrorLog(string message, LogMetaData? logMetaData = null) => Entries.Add(message);
    public void AddToErrorLog(Exception exception, LogMetaData? logMetaData = null) => Entries.Add(exception.Message);
    public void AddWarningToErrorLog(string message, LogMetaData? logMetaData = null) => Entries.Add(message);
    public void AddToSystemLog(string message, LogMetaData? logMetaData = null) => Entries.Add(message);
}

public sealed class InMemorySuppressListRepository : ISuppressListRepository
{
    public List<SuppressList> Rows { get; } = [];

    /// <summary>
    /// Reads the property named fieldName by reflection and compares with object.Equals, so strings
    /// and boxed values match by value; a name that is not a public SuppressList property makes
    /// GetProperty give null and the call throw. ToList copies the matches.
    /// </summary>
    public Task<IEnumerable<SuppressList>> GetBy(string fieldName, object value)
        => Task.FromResult(Rows.Where(r => Equals(typeof(SuppressList).GetProperty(fieldName)!.GetValue(r), value)).ToList().AsEnumerable());

    public Task Create(SuppressList suppressList)
    {
        Rows.Add(suppressList);
        return Task.CompletedTask;
    }
}

/// <summary>A bus that refuses every message, as a broken connection would.</summary>
public sealed class RefusingPublisherFactory<T> : IServiceBusPublisherFactory<T>, IMessagePublisher<T>
{
    public string MessageExchangePublishersChannelName => "refusing";
    /// <summary>
    /// Every CreateMessagePublisher returns this same object, and every enqueue completes with
    /// WasSuccessful false and "bus down" instead of throwing, so tests see how callers handle a
    /// reported failure.
    /// </summary>
    public IMessagePublisher<T> CreateMessagePublisher(KnownService knownService, bool useRoutingSlipWorkflows = false) => this;
    public IMessagePublisher<T> CreateMessagePublisher(MessagingConfiguration serviceMessagingConfiguration) => this;
    public IMessagePublisher<T> CreateMessagePublisher(string forChannelName) => this;
    public Task<EnqueueTaskResponse> EnqueueMessage(T messageBody, TypeNameHandling typeNameHandling = TypeNameHandling.All) => Refuse();
    public Task<EnqueueTaskResponse> EnqueueMessage(IList<T> messageBodies, TypeNameHandling typeNameHandling = TypeNameHandling.All) => Refuse();
    public Task<EnqueueTaskResponse> EnqueueMessage(T messageBody, DateTime? scheduledEnqueueTimeUtc, TypeNameHandling typeNameHandling = TypeNameHandling.All) => Refuse();
    private static Task<EnqueueTaskResponse> Refuse() => Task.FromResult(new EnqueueTaskResponse { WasSuccessful = false, Message = "bus down" });
}

public sealed class FakeSmsProvider(string code, int tryOrder, Func<SmsOptions, ProviderResponse> send) : ISmsProviderRepository
{
    public List<SmsOptions> Sent { get; } = [];
    public int TryOrder => tryOrder;
    public string ProviderDescription => code + " provider";
    public string ProviderCode => code;
    public bool IsEnabled => true;
    public void Enable() { }
    public void Disable() { }
    public Task<ProviderResponse> QueueNewMessage(SmsOptions options)
    {
        // Recorded before send runs, so a send that throws still leaves one entry in Sent.
        Sent.Add(options);
        return Task.FromResult(send(options));
    }
}

public sealed class SmsProviders(params ISmsProviderRepository[] repositories) : ISmsProviderRepositoriesContainer
{
    /// <summary>
    /// The params array itself becomes the list, in the order given, not sorted by TryOrder.
    /// </summary>
    public IList<ISmsProviderRepository> Repositories { get; set; } = repositories;
}
