/*
 * Holds the SMS target, preferred provider code and image URL as nullable strings.
 */
namespace TELTATRO.Communication.Contracts.Parts;

public class SMSParametersSource
{
    public string? ToMobile { get; set; }
    public string? PreferredProviderCode { get; set; }
    public string? IncludedImageURL { get; set; }
}
