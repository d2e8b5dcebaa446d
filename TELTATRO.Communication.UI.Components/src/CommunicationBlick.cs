/*
 * Describes the Communication module to a host through the IBlick contract: a fixed name and
 * group, a version read from assembly metadata, its service registrations, a navigation tree and a
 * dashboard widget. ConfigureServices binds options from configuration, adds Syncfusion Blazor
 * with a hosted license-activation service, and supplies default logger and saga publisher
 * registrations.
 */
using TELTATRO.Blicks.Contracts;
using TELTATRO.Common.Logging;
using TELTATRO.Common.SimpleLogging.Console;
using TELTATRO.Communication.UI.Components.Configuration;
using TELTATRO.Communication.UI.Components.Extensions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Syncfusion.Blazor;
using TELTATRO.Messaging.Core.ServiceBus;
using TELTATRO.Messaging.Core.Workflow;

using System.Reflection;

namespace TELTATRO.Communication.UI.Components;

public sealed class CommunicationBlick : IBlick
{
    /// <summary>
    /// Uses the informational version, then the assembly version, then "1.0.0"; splitting on '+'
    /// drops build metadata, so "2.3.1+abc" becomes "2.3.1".
    /// </summary>
    public static readonly string BlickVersion = (Assembly
        .GetExecutingAssembly()
        .GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion 
        ?? Assembly.GetExecutingAssembly().GetName().Version?.ToString() 
        ?? "1.0.0").Split('+')[0];

    public string Name => "Communication";

    public string Version => BlickVersion;

    public string Group => "TELTATRO";

    public void ConfigureServices(IServiceCollection services)
    {
        services.AddOptions<CommunicationBlickConfiguration>()
            .BindConfiguration(CommunicationBlickConfiguration.SectionName);

        services.AddSyncfusionBlazor();
        services.AddHostedService<SyncfusionLicenseActivation>();
        // TryAddSingleton registers only when the service type is not yet registered, so a logger
        // or publisher factory registered earlier is kept.
        services.TryAddSingleton<IErrorLogger, ConsoleErrorLogger>();
        services.TryAddSingleton<IServiceBusPublisherFactory<Saga>, NotConfiguredSagaPublisherFactory>();
        services.AddCommunicationComponents();
    }

    public IEnumerable<BlickNavItem> GetNavItems()
    {
        // One top-level "Communication" entry whose five children each route under /communication.
        return
        [
            new BlickNavItem(
                "Communication",
                icon: "envelope",
                children:
                [
                    new BlickNavItem("Emails", "/communication/emails", "list"),
                    new BlickNavItem("Send Email", "/communication/send-email", "envelope-open"),
                    new BlickNavItem("Build & Send Email", "/communication/build-and-send-email", "file-earmark-text"),
                    new BlickNavItem("Build & Send SMS", "/communication/build-and-send-sms", "chat"),
                    new BlickNavItem("Unsubscribed", "/communication/unsubscribed", "person-x")
                ])
        ];
    }

    public IEnumerable<BlickWidget> GetWidgets()
    {
        return
        [
            new BlickWidget("Emails", typeof(EmailList))
        ];
    }
}
