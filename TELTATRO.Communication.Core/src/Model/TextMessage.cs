/*
 * Plain SMS message shape with no entity base or key, filled by the CommandExtensions mappers from
 * send commands.
 */
using TELTATRO.Data.Core;
using TELTATRO.Data.Core.DapperContrib;

namespace TELTATRO.Communication.Core.Model;

public class TextMessage 
{
    public string TemplateName { get; set; } 
    public string ToMobile { get; set; }
    public string Content { get; set; }
    public string PreferredProviderCode { get; set; }
    public string IncludedImageURL { get; set; }
}
