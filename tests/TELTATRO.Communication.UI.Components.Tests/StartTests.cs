/*
 * Checks the module's start-up wiring without bUnit. Start builds a real ServiceProvider from the
 * same settings and FakeApi as the component tests, optionally adds a recording logger, and then
 * runs ConfigureServices. The tests resolve each registered service, compare the menu and widget
 * lists, and register through AddCommunicationComponents with an explicit base URL and salt. They
 * also check that a bad APIBaseURL is reported under its configuration key, and they follow a
 * problem+json 400 through logging to the thrown exception.
 */
using System.Net;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using TELTATRO.Common.Logging;
using TELTATRO.Communication.Core.ApplicationServices;
using TELTATRO.Communication.UI.Components.Commands;
using TELTATRO.Communication.UI.Components.Extensions;
using TELTATRO.Communication.UI.Components.Queries;
using TELTATRO.Messaging.Core.ServiceBus;
using TELTATRO.Messaging.Core.Workflow;

namespace TELTATRO.Communication.UI.Components.Tests;

public class StartTests
{
    private static ServiceProvider Start(FakeApi api, string apiBaseUrl, ILoggerProvider? logs = null)
    {
        var services = new ServiceCollection();
        CommunicationTestContext.AddCommunicationServices(services, api, apiBaseUrl);
        // Only the problem+json test passes a provider, because it reads the warnings that get
        // written.
        if (logs is not null)
            services.AddLogging(logging => logging.AddProvider(logs));
        new CommunicationBlick().ConfigureServices(services);
        return services.BuildServiceProvider();
    }

    [Fact]
    public void ConfigureServicesRegistersEverythingAndListsTheMenuAndWidget()
    {
        // A fresh instance is enough here, since GetNavItems and GetWidgets return their lists
        // without ConfigureServices having run on it.
        var blick = new CommunicationBlick();
        using var provider = Start(new FakeApi(), "http://127.0.0.1:5080/api");

        Assert.NotNull(provider.GetRequiredService<IEmailQueries>());
        Assert.NotNull(provider.GetRequiredService<ISuppressListQueries>());
        Assert.NotNull(provider.GetRequiredService<ISuppressListCommands>());
        Assert.NotNull(provider.GetRequiredService<IUnchangeableUrlBuilder>());
        Assert.NotNull(provider.GetRequiredService<IErrorLogger>());
        Assert.NotNull(provider.GetRequiredService<IServiceBusPublisherFactory<Saga>>());

        var menu = Assert.Single(blick.GetNavItems());
        Assert.Equal("Communication", menu.Title);
        Assert.Equal(
            ["/communication/emails", "/communication/send-email", "/communication/build-and-send-email", "/communication/build-and-send-sms", "/communication/unsubscribed"],
            menu.Children.Select(c => c.Href));
        Assert.Equal(typeof(EmailList), Assert.Single(blick.GetWidgets()).ComponentType);
    }

    [Fact]
    public async Task ExplicitRegistrationSignsUrlsAndCallsTheGivenApi()
    {
        var api = new FakeApi { Routes = { ["GET /base/suppress-lists"] = () => FakeApi.Json("[]") } };
        var services = new ServiceCollection();
        services.ConfigureHttpClientDefaults(client => client.ConfigurePrimaryHttpMessageHandler(() => api));
        // This path takes the base URL and salt as arguments instead of reading them from
        // configuration.
        using var provider = services.AddCommunicationComponents("http://127.0.0.1:5080/base", "salt").BuildServiceProvider();

        var urls = provider.GetRequiredService<IUnchangeableUrlBuilder>();
        // Round trip: a signature appended by the builder has to validate with the same salt.
        Assert.True(urls.ValidateURLQueryParametersSignature(urls.AppendQueryParametersSignatureToURL("http://127.0.0.1/u?Email=jo@example.com")));
        Assert.Empty(await provider.GetRequiredService<ISuppressListQueries>().GetAll());
        // The request went to the given "/base" path, so the explicit base URL was used.
        Assert.Equal("/base/suppress-lists", Assert.Single(api.Requests).Path);
        // An unparseable URL is refused right inside AddCommunicationComponents, whereas a bad
        // configured URL fails only when a service is resolved.
        Assert.Throws<ArgumentException>(() => new ServiceCollection().AddCommunicationComponents("not a url", "salt"));
    }

    [Fact]
    public void InvalidApiBaseUrlIsRefusedNamingTheKey()
    {
        using var provider = Start(new FakeApi(), "ftp://127.0.0.1/api");

        // With the ftp scheme, building the provider succeeds and resolving IEmailQueries throws,
        // with ParamName naming the configuration key.
        var error = Assert.Throws<ArgumentException>(() => provider.GetRequiredService<IEmailQueries>());
        Assert.Equal("CommunicationBlick:APIBaseURL", error.ParamName);
    }

    [Fact]
    public async Task ProblemJsonFailureIsLoggedWithItsErrorsAndThrown()
    {
        var api = new FakeApi
        {
            Routes = { ["POST /api/suppress-lists/emails"] = () => FakeApi.Json("""{"title":"invalid","errors":{"Email":["The Email field is not a valid e-mail address."]}}""", HttpStatusCode.BadRequest, "application/problem+json") },
        };
        var logs = new RecordingLoggerProvider();
        using var provider = Start(api, "http://127.0.0.1:5080/api", logs);

        var error = await Assert.ThrowsAsync<HttpRequestException>(() =>
            provider.GetRequiredService<ISuppressListCommands>().AddEmailAddressToSuppressList("Other", "bad", "7", "9"));

        Assert.Equal(HttpStatusCode.BadRequest, error.StatusCode);
        Assert.Contains("400", error.Message);
        // The warning joins a fixed prefix with the message taken from the errors dictionary.
        Assert.Contains("Request failed because of the request json that is sent The Email field is not a valid e-mail address.", logs.Warnings);
        // The body carries the email argument exactly as passed, even though it is invalid.
        Assert.Contains("\"Email\":\"bad\"", Assert.Single(api.Requests).Body);
    }

    /// <summary>
    /// One object acts as both provider and logger, and it keeps only Warning entries, formatted
    /// with the supplied formatter.
    /// </summary>
    private sealed class RecordingLoggerProvider : ILoggerProvider, ILogger
    {
        public List<string> Warnings { get; } = [];
        public ILogger CreateLogger(string categoryName) => this;
        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;
        public bool IsEnabled(LogLevel logLevel) => true;
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            if (logLevel == LogLevel.Warning)
                Warnings.Add(formatter(state, exception));
        }
        public void Dispose() { }
    }
}
