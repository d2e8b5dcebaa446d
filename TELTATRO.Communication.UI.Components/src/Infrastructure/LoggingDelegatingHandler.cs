using Microsoft.Extensions.Logging;

namespace TELTATRO.Communication.UI.Components.Infrastructure;

/// <summary>
/// Logs every response of the Communication API clients: successes at debug, failures as warnings.
/// </summary>
internal sealed class LoggingDelegatingHandler : DelegatingHandler
{
    private readonly ILogger<LoggingDelegatingHandler> _logger;

    public LoggingDelegatingHandler(ILogger<LoggingDelegatingHandler> logger)
    {
        _logger = logger;
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var response = await base.SendAsync(request, cancellationToken);
        await _logger.LogHttpResponse(response);
        return response;
    }
}
