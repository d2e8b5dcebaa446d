using System.Text;
using Newtonsoft.Json;

namespace TELTATRO.Communication.UI.Components.Extensions;

public static class HttpExtensions
{
    /// <summary>
    /// POSTs the body serialised as JSON.
    /// </summary>
    public static Task<HttpResponseMessage> PostAsJson(this HttpClient httpClient, string requestUri, object body)
        => httpClient.PostAsync(requestUri, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"));

    /// <summary>
    /// GETs the URI and reads the JSON answer; a failed response throws as EnsureSuccessAsync does.
    /// </summary>
    public static async Task<T?> GetFromJson<T>(this HttpClient httpClient, string requestUri)
    {
        using var responseMessage = await httpClient.GetAsync(requestUri);
        await responseMessage.EnsureSuccessAsync();
        return JsonConvert.DeserializeObject<T>(await responseMessage.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// Throws an HttpRequestException naming the status and carrying the body when the response is
    /// not a success.
    /// </summary>
    public static async Task EnsureSuccessAsync(this HttpResponseMessage responseMessage)
    {
        if (responseMessage.IsSuccessStatusCode)
            return;

        var body = await responseMessage.Content.ReadAsStringAsync();
        throw new HttpRequestException(
            $"Request failed with status {(int)responseMessage.StatusCode} ({responseMessage.ReasonPhrase}): {body}",
            null,
            responseMessage.StatusCode);
    }
}
