// Stand-in for the TELTATRO.Data.Core entity base classes (not served by any registry here):
// only the members this project calls.
namespace TELTATRO.Data.Core
{
    /// <summary>An entity keyed by a Guid; entities with a caller-given key override _id.</summary>
    public abstract class PersistableEntityMinimal
    {
        public virtual Guid _id { get; set; }
    }

    public abstract class PersistableEntity : PersistableEntityMinimal
    {
    }
}

namespace TELTATRO.Data.Core.DapperContrib
{
    /// <summary>Marks a key the caller sets, rather than one the database generates.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ExplicitKeyAttribute : Attribute
    {
    }
}
