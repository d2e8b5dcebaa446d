using System.Threading;
using System.Threading.Tasks;
using TELTATRO.Communication.UI.Components.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Syncfusion.Licensing;

namespace TELTATRO.Communication.UI.Components;

/// <summary>
/// Registers the Syncfusion licence from configuration as a hosted service,
/// when the application starts. Nothing is registered when no key is set.
/// </summary>
internal sealed class SyncfusionLicenseActivation : IHostedService
{
    private readonly IOptions<CommunicationBlickConfiguration> _options;

    public SyncfusionLicenseActivation(IOptions<CommunicationBlickConfiguration> options)
    {
        this._options = options;
    }

    /// <summary>
    /// This runs once at host start, before requests are served, so the licence is registered
    /// before any Syncfusion component renders.
    /// </summary>
    public Task StartAsync(CancellationToken cancellationToken)
    {
        var licenseKey = this._options.Value.SyncfusionLicenseKey;
        // A null, empty or whitespace key skips registration entirely instead of passing an
        // unusable key to the provider.
        if (!string.IsNullOrWhiteSpace(licenseKey))
            SyncfusionLicenseProvider.RegisterLicense(licenseKey);

        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
}
