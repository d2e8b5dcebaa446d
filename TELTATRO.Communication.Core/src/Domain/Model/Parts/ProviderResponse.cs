/*
 * Holds the outcome of one provider HTTP call and how a failure is classed. The full constructor
 * sets FailureKind to None on success and to Permanent otherwise. TransientFailure then overrides
 * it to Transient, and IsTransientFailure reports that only for a failed call.
 */
namespace TELTATRO.Communication.Core.Domain.Model.Parts;

/// <summary>
/// This is the response data back from the HTTP request made to the provider API.
/// </summary>
public class ProviderResponse
{
    public bool ProviderWasSuccessful { get; set; }

    public int StatusCode { get; set; }

    public string ResponsePhrase { get; set; }

    public string Data { get; set; }

    public bool IsDeliveryPending { get; set; }

    public SendFailureKind FailureKind { get; set; }

    public bool IsTransientFailure => !ProviderWasSuccessful && FailureKind == SendFailureKind.Transient;

    public ProviderResponse(bool providerWasSuccessful = false, int statusCode = 0, string responsePhrase = null, string data = null)
    {
        ProviderWasSuccessful = providerWasSuccessful;
        StatusCode = statusCode;
        ResponsePhrase = responsePhrase;
        Data = data;
        FailureKind = providerWasSuccessful ? SendFailureKind.None : SendFailureKind.Permanent;
    }

    /// <summary>
    /// A bare new ProviderResponse() binds to this constructor rather than to the all-defaults one,
    /// so FailureKind is not set to Permanent here.
    /// </summary>
    public ProviderResponse()
    {
    }

    public static ProviderResponse TransientFailure(int statusCode, string responsePhrase, string data = null)
        => new(false, statusCode, responsePhrase, data) { FailureKind = SendFailureKind.Transient };
}
