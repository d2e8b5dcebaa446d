// Plain stand-in for Syncfusion.Blazor's service registration and Syncfusion.Licensing
// (neither is served by any registry here).
using Microsoft.Extensions.DependencyInjection;

namespace Syncfusion.Blazor
{
    public static class SyncfusionBlazorServiceCollectionExtensions
    {
        /// <summary>The stand-in components need no services, so nothing is registered.</summary>
        public static IServiceCollection AddSyncfusionBlazor(this IServiceCollection services) => services;
    }
}

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>
        /// Validates nothing and never treats the application as licensed: the stand-in has no
        /// licence of its own to unlock.
        /// </summary>
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
