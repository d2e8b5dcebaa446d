/*
 * Input for one SMS send: number, text, and an optional preferred provider code and image URL.
 */
namespace TELTATRO.Communication.Core.Domain.Model.Parts;

public class SmsOptions
{
    public string ToMobile { get; set; }

    public string Message { get; set; }

    public string PreferredProviderCode { get; set; }

    public string IncludedImageURL { get; set; }
}
