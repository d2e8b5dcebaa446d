/*
 * Decides whether a template is blocked. A non-empty name is blocked when any unarchived block row
 * has exactly that name, compared case-sensitively; null or empty names never are. Each call loads
 * all rows from the repository.
 */
using System.Linq;
using System.Threading.Tasks;
using TELTATRO.Communication.Core.Repositories;

namespace TELTATRO.Communication.Core.Validators;

public class MessageBlockValidator
{
    private readonly IMessageBlockRepository _messageBlockRepository;

    public MessageBlockValidator(IMessageBlockRepository messageBlockRepository)
    {
        _messageBlockRepository = messageBlockRepository;
    }

    public async Task<bool> IsMessageBlocked(string templateName)
    {
        if (!string.IsNullOrEmpty(templateName))
        {
            var results = await _messageBlockRepository.GetAll();
            return results.Any(mb => mb.TemplateName == templateName && mb.IsArchived == false);
        }
        return false;
    }
}
