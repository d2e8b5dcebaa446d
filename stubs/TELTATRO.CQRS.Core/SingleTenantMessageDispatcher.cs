// Stand-in for the TELTATRO.CQRS.Core dispatcher (not served by any registry here):
// an in-process dispatcher over an IEventStore.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using TELTATRO.Common.Logging;
using TELTATRO.CQRS.Core.Base;
using TELTATRO.CQRS.Core.EventStore;
using TELTATRO.CQRS.Core.ReadModel;

namespace TELTATRO.CQRS.Core.CQRS;

public class SingleTenantMessageDispatcher : IMessageDispatcher
{
    private readonly IEventStore _eventStore;
    private readonly IErrorLogger _errorLogger;
    private readonly IServiceProvider _serviceProvider;
    private readonly Dictionary<Type, Type> _aggregateTypeByCommand = new();
    private readonly List<(Type EventType, Type SubscriberType, string TenantCode)> _subscribers = [];

    public SingleTenantMessageDispatcher(IEventStore eventStore, IErrorLogger errorLogger, IServiceProvider serviceProvider)
    {
        _eventStore = eventStore;
        _errorLogger = errorLogger;
        _serviceProvider = serviceProvider;
    }

    /// <summary>Registers every command the instance's type handles; a fresh aggregate of that type serves each command.</summary>
    public void ScanInstanceForCommandHandlers(object instance)
    {
        foreach (var commandType in GenericArguments(instance.GetType(), typeof(IHandleCommand<>)))
            _aggregateTypeByCommand[commandType] = instance.GetType();
    }

    /// <summary>Registers every ISubscribeToAsync handler in the assembly, to be called with the tenant code.</summary>
    public void ScanAssembly(Assembly assembly, string tenantCode)
    {
        foreach (var type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract))
            foreach (var eventType in GenericArguments(type, typeof(ISubscribeToAsync<>)))
                _subscribers.Add((eventType, type, tenantCode));
    }

    public async Task SendCommandAsync<TCommand>(TCommand command) where TCommand : DomainCommand
    {
        if (!_aggregateTypeByCommand.TryGetValue(typeof(TCommand), out var aggregateType))
            throw new InvalidOperationException($"No handler is registered for {typeof(TCommand).Name}");

        var aggregate = Activator.CreateInstance(aggregateType)!;
        foreach (var past in await _eventStore.GetEvents(command.AggregateID))
            ApplyEvent(aggregate, past);

        foreach (var e in ((IHandleCommand<TCommand>)aggregate).Handle(command).ToList())
        {
            await _eventStore.AppendEvent(e);
            ApplyEvent(aggregate, e);

            foreach (var (eventType, subscriberType, tenantCode) in _subscribers.Where(s => s.EventType.IsInstanceOfType(e)))
            {
                try
                {
                    var subscriber = ActivatorUtilities.CreateInstance(_serviceProvider, subscriberType);
                    var apply = typeof(ISubscribeToAsync<>).MakeGenericType(eventType).GetMethod("Apply")!;
                    await (Task)apply.Invoke(subscriber, [e, tenantCode])!;
                }
                catch (Exception ex)
                {
                    _errorLogger.AddToErrorLog(ex, LogMetaData.Create(tenantCode));
                }
            }
        }
    }

    private static void ApplyEvent(object aggregate, DomainEvent e)
    {
        var applyInterface = typeof(IApplyEvent<>).MakeGenericType(e.GetType());
        if (applyInterface.IsInstanceOfType(aggregate))
            applyInterface.GetMethod("Apply")!.Invoke(aggregate, [e]);
    }

    private static IEnumerable<Type> GenericArguments(Type type, Type openInterface)
        => type.GetInterfaces()
            .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == openInterface)
            .Select(i => i.GetGenericArguments()[0]);
}
