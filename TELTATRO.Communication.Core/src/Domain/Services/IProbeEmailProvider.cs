/*
 * Contract for checking that an email provider can be reached, returning its response.
 */
using TELTATRO.Communication.Core.Domain.Model.Parts;

namespace TELTATRO.Communication.Core.Domain.Services;

public interface IProbeEmailProvider
{
    Task<ProviderResponse> ProbeConnectivity();
}
