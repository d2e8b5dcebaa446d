/*
 * Stores message blocks singly or in batches, updates them, deletes all of them, and reads them by
 * ID, all together or as a count.
 */
using TELTATRO.Communication.Core.Model;

namespace TELTATRO.Communication.Core.Repositories;

public interface IMessageBlockRepository
{
    Task Create(MessageBlock messageBlock);

    Task AddMany(MessageBlock[] messageBlocks);

    Task Update(MessageBlock messageBlock);

    Task DeleteAll();

    Task<MessageBlock> GetByID(Guid id);

    Task<IEnumerable<MessageBlock>> GetAll();

    Task<int> Count();
}
