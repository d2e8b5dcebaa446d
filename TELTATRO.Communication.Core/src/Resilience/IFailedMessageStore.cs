/*
 * Failed-message records store. Remove takes a saga instance and task number, while Get and Delete
 * take a string ID.
 */
namespace TELTATRO.Communication.Core.Resilience;

public interface IFailedMessageStore
{
    Task Save(FailedMessageRecord record);

    Task Remove(Guid sagaInstanceID, int taskNumber);

    Task<IReadOnlyList<FailedMessageRecord>> List();

    Task<FailedMessageRecord> Get(string id);

    Task Delete(string id);
}
