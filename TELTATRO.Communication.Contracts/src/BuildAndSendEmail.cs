/*
 * Bundles an ID, tenant code, document parameters and email parameters; each reference member may
 * be null, and nothing here validates them.
 */
using DocumentBuilder.Contracts;
using TELTATRO.Communication.Contracts.Parts;

namespace TELTATRO.Communication.Contracts;

public class BuildAndSendEmail
{
    public Guid ID { get; set; }
    public string? TenantCode { get; set; }
    public DocumentParametersSource? DocumentParametersSource { get; set; }
    public EmailParametersSource? EmailParametersSource { get; set; }
}
