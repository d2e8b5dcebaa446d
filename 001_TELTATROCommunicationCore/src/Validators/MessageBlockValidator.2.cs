using System.Linq;
using System.Threading.Tasks;
using TELTATRO.Communication.Core.Repositories;

namespace TELTATRO.Communication.Core.Validators
{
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
                var messageBlocks = await _messageBlockRepository.GetAll();
                if (messageBlocks.Any(mb => mb.TemplateName == templateName && false == mb.IsArchived)) return true;
            }

            return false;
        }
    }
}
