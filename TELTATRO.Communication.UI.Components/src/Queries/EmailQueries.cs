/*
 * Loads emails as JSON from the "emails" routes, resolved against the injected client's base
 * address. GetById requests emails/{id}, and GetAll turns a null result into an empty list.
 */
using TELTATRO.Communication.Core.Model;
using TELTATRO.Communication.UI.Components.Extensions;

namespace TELTATRO.Communication.UI.Components.Queries;

internal sealed class EmailQueries : IEmailQueries
{
    private readonly HttpClient _httpClient;

    public EmailQueries(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public async Task<EmailMessage> GetById(Guid id)
        => (await _httpClient.GetFromJson<EmailMessage>($"emails/{id}"))!;

    public async Task<IEnumerable<EmailMessage>> GetAll()
        => await _httpClient.GetFromJson<List<EmailMessage>>("emails") ?? [];
}
