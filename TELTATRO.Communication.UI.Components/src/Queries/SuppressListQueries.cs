/*
 * Fetches every suppress-list row as JSON from the "suppress-lists" route through the injected
 * HttpClient, giving an empty array when the result is null.
 */
using TELTATRO.Communication.Core.Model;
using TELTATRO.Communication.UI.Components.Extensions;

namespace TELTATRO.Communication.UI.Components.Queries;

internal sealed class SuppressListQueries : ISuppressListQueries
{
    private readonly HttpClient _httpClient;

    public SuppressListQueries(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public async Task<SuppressList[]> GetAll()
        => await _httpClient.GetFromJson<SuppressList[]>("suppress-lists") ?? [];
}
