// Stand-in for the TELTATRO.CQRS.Core base types (not served by any registry here):
// only the members this project calls.
namespace TELTATRO.CQRS.Core.Base;

public abstract class DomainMessage
{
    /// <summary>The aggregate the message belongs to; its events are stored under this ID.</summary>
    public Guid AggregateID { get; set; }
    public Guid ID { get; set; }
    public string CreatedBy { get; set; }
}

public abstract class DomainCommand : DomainMessage
{
}

public abstract class DomainEvent : DomainMessage
{
}

public abstract class Aggregate
{
    public Guid AggregateID { get; set; }
}
