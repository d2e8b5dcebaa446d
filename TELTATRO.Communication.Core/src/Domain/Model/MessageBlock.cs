/*
 * Holds only a template name, with no persistence key or archive flag.
 */
namespace TELTATRO.Communication.Core.Domain.Model;

public class MessageBlock
{
    public string TemplateName { get; set; }
}
