/*
 * Registers the communication UI services: a salted hash service, a URL builder, and three typed
 * HttpClients whose requests pass through LoggingDelegatingHandler. The parameterless overload
 * reads CommunicationBlickConfiguration through IOptions only when the hash service or a client is
 * first built, so a bad APIBaseURL surfaces at that point. The other overload takes the URL and
 * salt as arguments and rejects a bad URL during registration. Both overloads add a trailing slash
 * to the URL so that relative request paths resolve under it.
 */
using TELTATRO.Communication.Core.ApplicationServices;
using TELTATRO.Communication.UI.Components.Commands;
using TELTATRO.Communication.UI.Components.Configuration;
using TELTATRO.Communication.UI.Components.Infrastructure;
using TELTATRO.Communication.UI.Components.Queries;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using System;
using System.Net.Http;

namespace TELTATRO.Communication.UI.Components.Extensions;

public static class ServicesExtensions
{
    public static IServiceCollection AddCommunicationComponents(this IServiceCollection services)
    {
        // AddHttpMessageHandler resolves this handler from the container, so it must be
        // registered; transient gives each client pipeline its own instance.
        services.AddTransient<LoggingDelegatingHandler>();
        // The factory runs on the first resolution of IHashService, so the salt is read from
        // options at that time and kept for the singleton's lifetime.
        services.AddSingleton<IHashService>(provider =>
        {
            var config = provider.GetRequiredService<IOptions<CommunicationBlickConfiguration>>().Value;
            return new HashService(config.HashSalt);
        });
        services.AddSingleton<IUnchangeableUrlBuilder, UnchangeableUrlBuilder>();

        services.AddHttpClient<IEmailQueries, EmailQueries>(ConfigureCommunicationClient)
            .AddHttpMessageHandler<LoggingDelegatingHandler>();

        services.AddHttpClient<ISuppressListCommands, SuppressListCommands>(ConfigureCommunicationClient)
            .AddHttpMessageHandler<LoggingDelegatingHandler>();
        services.AddHttpClient<ISuppressListQueries, SuppressListQueries>(ConfigureCommunicationClient)
            .AddHttpMessageHandler<LoggingDelegatingHandler>();

        return services;
    }
    /// <summary>
    /// Runs whenever the factory configures one of the three clients, so the URL check repeats for
    /// each client rather than once at startup.
    /// </summary>
    private static void ConfigureCommunicationClient(IServiceProvider provider, HttpClient client)
    {
        var config = provider.GetRequiredService<IOptions<CommunicationBlickConfiguration>>().Value;

        if (!config.APIBaseURL.IsValidUri())
        {
            throw new ArgumentException("Invalid Url", "CommunicationBlick:APIBaseURL");
        }

        client.BaseAddress = config.APIBaseURL.EnsureLastSlash().ToAbsoluteUri();
        client.MaxResponseContentBufferSize = int.MaxValue;
    }
    public static IServiceCollection AddCommunicationComponents(this IServiceCollection services, string communicationAPIBaseURL, string hashServiceSalt)
    {
        if (!communicationAPIBaseURL.IsValidUri())
        {
            throw new ArgumentException($"Invalid Url", nameof(communicationAPIBaseURL));
        }

        services.AddTransient<LoggingDelegatingHandler>();
        services.AddSingleton<IHashService>(new HashService(hashServiceSalt));
        services.AddSingleton<IUnchangeableUrlBuilder, UnchangeableUrlBuilder>();

        services.AddHttpClient<IEmailQueries, EmailQueries>((c) =>
        {
            c.BaseAddress = communicationAPIBaseURL.EnsureLastSlash().ToAbsoluteUri();
            c.MaxResponseContentBufferSize = int.MaxValue;
        })
        .AddHttpMessageHandler<LoggingDelegatingHandler>();
        services.AddHttpClient<ISuppressListCommands, SuppressListCommands>((c) =>
        {
            c.BaseAddress = communicationAPIBaseURL.EnsureLastSlash().ToAbsoluteUri();
            c.MaxResponseContentBufferSize = int.MaxValue;
        })
        .AddHttpMessageHandler<LoggingDelegatingHandler>();
        services.AddHttpClient<ISuppressListQueries, SuppressListQueries>((c) =>
        {
            c.BaseAddress = communicationAPIBaseURL.EnsureLastSlash().ToAbsoluteUri();
            c.MaxResponseContentBufferSize = int.MaxValue;
        }).AddHttpMessageHandler<LoggingDelegatingHandler>();


        return services;
    }

    static string EnsureLastSlash(this string uriString)
    {
        var lastSlashIndex = uriString.LastIndexOf('/');
        return lastSlashIndex > -1 && lastSlashIndex == (uriString.Length - 1) ? uriString : uriString + "/";
    }

    static bool IsValidUri(this string? input) =>
        !string.IsNullOrWhiteSpace(input) &&
        Uri.TryCreate(input, UriKind.Absolute, out var uri) &&
        (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp);

    static Uri ToAbsoluteUri(this string uriString)
    {
        // RelativeOrAbsolute would also accept a relative string, but both callers pass strings
        // already checked by IsValidUri, so the Uri returned here is absolute.
        if (Uri.TryCreate(uriString, UriKind.RelativeOrAbsolute, out var uri))
        {
            return uri;
        }
        else
        {
            throw new UriFormatException("uriString is not valid");
        }
    }

}
