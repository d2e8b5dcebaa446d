// Stand-in for the TELTATRO.CQRS.Core handler contracts (not served by any registry here).
using TELTATRO.CQRS.Core.Base;

namespace TELTATRO.CQRS.Core.CQRS
{
    public interface IHandleCommand<in TCommand> where TCommand : DomainCommand
    {
        IEnumerable<DomainEvent> Handle(TCommand command);
    }

    public interface IApplyEvent<in TEvent> where TEvent : DomainEvent
    {
        void Apply(TEvent e);
    }

    public interface IMessageDispatcher
    {
        /// <summary>
        /// Rebuilds the command's aggregate from its stored events, lets it handle the command,
        /// stores and applies the events it yields, and awaits every subscriber of each event.
        /// </summary>
        Task SendCommandAsync<TCommand>(TCommand command) where TCommand : DomainCommand;
    }
}

namespace TELTATRO.CQRS.Core.ReadModel
{
    public interface ISubscribeToAsync<in TEvent> where TEvent : DomainEvent
    {
        Task Apply(TEvent e, string tenantCode);
    }
}

namespace TELTATRO.CQRS.Core.EventStore
{
    public interface IEventStore
    {
        Task<IReadOnlyList<DomainEvent>> GetEvents(Guid aggregateID);
        Task AppendEvent(DomainEvent e);
    }

    /// <summary>Stands in for the event store server: events are kept in memory, per aggregate.</summary>
    public sealed class InMemoryEventStore : IEventStore
    {
        private readonly Dictionary<Guid, List<DomainEvent>> _events = new();

        public Task<IReadOnlyList<DomainEvent>> GetEvents(Guid aggregateID)
        {
            lock (_events)
                return Task.FromResult<IReadOnlyList<DomainEvent>>(_events.TryGetValue(aggregateID, out var list) ? list.ToList() : []);
        }

        public Task AppendEvent(DomainEvent e)
        {
            lock (_events)
            {
                if (!_events.TryGetValue(e.AggregateID, out var list))
                    _events[e.AggregateID] = list = [];
                list.Add(e);
            }
            return Task.CompletedTask;
        }
    }
}
