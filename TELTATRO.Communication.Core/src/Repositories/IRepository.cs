/*
 * Async CRUD contract for any PersistableEntity, with every single-item lookup and delete keyed by
 * Guid.
 */
using System.Data.Common;
using TELTATRO.Communication.Core.Model;
using TELTATRO.Data.Core;

namespace TELTATRO.Communication.Core.Repositories;

/// <summary>
/// Generic storage for persistable entities keyed by Guid.
/// </summary>
public interface IRepository<TEntity> where TEntity : PersistableEntity
{
    Task<TEntity> GetByID(Guid id);

    Task<IEnumerable<TEntity>> GetAll();

    /// <summary>
    /// Returns long, whereas IMessageBlockRepository counts as int.
    /// </summary>
    Task<long> Count();

    Task Update(TEntity item);

    Task Create(TEntity item);

    Task Delete(Guid id);

    /// <summary>
    /// Takes any sequence, not an array.
    /// </summary>
    Task AddMany(IEnumerable<TEntity> items);

    Task DeleteAll();
}
