/*
 * Contract for reading email messages, either one by id or all of them.
 */
using TELTATRO.Communication.Core.Model;

namespace TELTATRO.Communication.UI.Components.Queries;

public interface IEmailQueries
{
    Task<EmailMessage> GetById(Guid id);
    Task<IEnumerable<EmailMessage>> GetAll();
}
