using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace TELTATRO.Communication.UI.Components
{
    /// <summary>
    /// Extension methods on ILogger that turn backend HTTP replies into log entries; successes go
    /// to debug, failures to warning.
    /// </summary>
    public static class LoggerExtensions
    {
        /// <summary> This will log the response and, if it was not a success code, the reason. </summary>
        /// <param name="logger"> The logger instance to use. </param>
        /// <param name="response"> The response that was given. </param>
        /// <returns> A Task so it can be used async. </returns>
        public static async Task LogHttpResponse(this ILogger logger, HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode)
            {
                logger.LogDebug("Received a success response from {Url}", response.RequestMessage.RequestUri);
            }
            else
            {
                // Read once up front so the same body serves both the problem-report branch and
                // the fallback warning.
                var errorResponse = await response.Content.ReadAsStringAsync();
                if (response.Content.Headers.TryGetValues("Content-Type", out var contentTypeHeader))
                {
                    // Contains rather than equality, so a media type carrying parameters such as a
                    // charset still matches.
                    if (contentTypeHeader.Any(x => x.Contains("application/problem+json")))
                    {
                        var errorsToken = JObject.Parse(errorResponse).SelectToken("errors");
                        if (errorsToken != null)
                        {
                            // Values() flattens the error object's properties, then Values() again
                            // yields each message in their arrays, e.g. {"Name":["a","b"]} gives
                            // "a,b".
                            var errors = errorsToken.Values();
                            var responseString = string.Join(",", errors.Values());
                            logger.LogWarning(
                                "Request failed because of the request json that is sent {Error}",
                                responseString
                            );
                            // Skip the generic warning so a validation failure is logged only
                            // once.
                            return;
                        }
                    }
                }

                // Reached for any non-problem content, or a problem report without an errors
                // member.
                logger.LogWarning(
                    "Received a non-success status code {StatusCode} from {Url}, {ErrorResponse}",
                    (int)response.StatusCode,
                    response.RequestMessage.RequestUri,
                    errorResponse
                );
            }
        }
    }
}
