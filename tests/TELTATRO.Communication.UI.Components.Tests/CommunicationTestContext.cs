/*
 * Gives every component test a bUnit context whose HTTP calls never leave the process.
 * Configuration values and the FakeApi handler are registered first, then the optional in-memory
 * bus, then the module's own ConfigureServices. Tests add routes to Api before rendering and
 * afterwards read Api.Requests and Bus. StartTests reuses AddCommunicationServices on a plain
 * ServiceCollection.
 */
using System.Net;
using System.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TELTATRO.Messaging.Core.ServiceBus;
using TELTATRO.Messaging.Core.Workflow;

namespace TELTATRO.Communication.UI.Components.Tests;

/// <summary>
/// Answers the Communication API's requests from a test's routes and records every request.
/// </summary>
public sealed class FakeApi : HttpMessageHandler
{
    public List<(HttpMethod Method, string Path, string? Body)> Requests { get; } = [];
    public Dictionary<string, Func<HttpResponseMessage>> Routes { get; } = [];

    public static HttpResponseMessage Json(string json, HttpStatusCode status = HttpStatusCode.OK, string mediaType = "application/json")
        => new(status) { Content = new StringContent(json, Encoding.UTF8, mediaType) };

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        // Routes are keyed by method and absolute path only, so a query string never affects which
        // route answers.
        var key = $"{request.Method} {request.RequestUri!.AbsolutePath}";
        // The body is recorded so tests can assert the exact JSON a component sent, and it is null
        // for requests without content.
        Requests.Add((request.Method, request.RequestUri.AbsolutePath, request.Content is null ? null : await request.Content.ReadAsStringAsync(cancellationToken)));
        // A request with no matching route gets a 404, which the components surface as "Request
        // failed with status 404".
        var response = Routes.TryGetValue(key, out var answer) ? answer() : new HttpResponseMessage(HttpStatusCode.NotFound);
        // Linking the response to its request matches what a real handler returns, so code that
        // reads response.RequestMessage sees the call.
        response.RequestMessage = request;
        return response;
    }
}

/// <summary>
/// Registers services the way a shell does: settings, the in-memory bus (unless a test leaves it
/// out), then CommunicationBlick.ConfigureServices; HTTP goes to a FakeApi.
/// </summary>
public abstract class CommunicationTestContext : BunitContext
{
    /// <summary>
    /// This key is exactly 32 characters long, which is the length NewEmail demands of
    /// PasswordEncryptionKey.
    /// </summary>
    public const string EncryptionKey = "0123456789abcdef0123456789abcdef";

    protected FakeApi Api { get; } = new();
    protected InMemoryServiceBusPublisherFactory<Saga> Bus { get; } = new();

    protected CommunicationTestContext(bool withBus = true)
    {
        // Settings and the HTTP handler are registered before ConfigureServices runs, so the
        // module's registrations find them.
        AddCommunicationServices(Services, Api, "http://127.0.0.1:5080/api");
        if (withBus)
            Services.AddSingleton<IServiceBusPublisherFactory<Saga>>(Bus);
        new CommunicationBlick().ConfigureServices(Services);
    }

    public static void AddCommunicationServices(IServiceCollection services, FakeApi api, string apiBaseUrl)
    {
        services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["CommunicationBlick:APIBaseURL"] = apiBaseUrl,
            ["CommunicationBlick:TenantCode"] = "ACME",
            ["CommunicationBlick:HashSalt"] = "salt",
            ["CommunicationBlick:PasswordEncryptionKey"] = EncryptionKey,
        }).Build());
        // Every HttpClient built by the factory gets this one FakeApi instance, so its Routes and
        // Requests are shared by all clients.
        services.ConfigureHttpClientDefaults(client => client.ConfigurePrimaryHttpMessageHandler(() => api));
    }
}
