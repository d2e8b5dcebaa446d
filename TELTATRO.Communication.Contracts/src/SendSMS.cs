/*
 * Unlike BuildAndSendSMS, this carries finished Content directly beside the SMS fields instead of
 * document parameters, and each string may be null.
 */
using DocumentBuilder.Contracts;

namespace TELTATRO.Communication.Contracts;

public class SendSMS
{
    public Guid ID { get; set; }
    public string? TenantCode { get; set; }
    public string? ToMobile { get; set; }
    public string? Content { get; set; }
    public string? PreferredProviderCode { get; set; }
    public string? IncludedImageURL { get; set; }
}
