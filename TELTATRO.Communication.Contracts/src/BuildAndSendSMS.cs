/*
 * Has the same shape as the email request but pairs the document parameters with SMS parameters,
 * and none of its members are validated.
 */
using DocumentBuilder.Contracts;
using TELTATRO.Communication.Contracts.Parts;

namespace TELTATRO.Communication.Contracts;

public class BuildAndSendSMS
{
    public Guid ID { get; set; }
    public string? TenantCode { get; set; }
    public DocumentParametersSource? DocumentParametersSource { get; set; }
    public SMSParametersSource? SMSParametersSource { get; set; }
}
