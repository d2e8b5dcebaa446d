/*
 * Stores email messages and reads them back by ID or all at once.
 */
using TELTATRO.Communication.Core.Model;

namespace TELTATRO.Communication.Core.Repositories;

public interface IEmailMessageRepository
{
    Task Create(EmailMessage emailMessage);

    Task<EmailMessage> GetByID(Guid id);

    Task<IEnumerable<EmailMessage>> GetAll();
}
