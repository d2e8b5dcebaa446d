// Example host: the shortest Blazor web app that plays the shell's part for the Communication
// plug-in. It creates the plug-in, hands it the in-memory bus stand-in, lets it register its
// services, shows its menu and widgets, and routes its pages.
using TELTATRO.Blicks.Contracts;
using TELTATRO.Communication.ExampleHost.Components;
using TELTATRO.Communication.UI.Components;
using TELTATRO.Messaging.Core.ServiceBus;
using TELTATRO.Messaging.Core.Workflow;

var builder = WebApplication.CreateBuilder(args);
// Serves the framework's script from the build output in every environment.
builder.WebHost.UseStaticWebAssets();
var blick = new CommunicationBlick();
builder.Services.AddSingleton<IBlick>(blick);
builder.Services.AddSingleton<IServiceBusPublisherFactory<Saga>, InMemoryServiceBusPublisherFactory<Saga>>();
blick.ConfigureServices(builder.Services);
builder.Services.AddRazorComponents().AddInteractiveServerComponents();

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(blick.GetType().Assembly);
app.Run();
