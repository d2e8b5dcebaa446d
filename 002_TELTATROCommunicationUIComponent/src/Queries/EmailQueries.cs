using Newtonsoft.Json;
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
    {
        using var responseMessage = await _httpClient.GetAsync($"emails/{id}");
        await responseMessage.EnsureSuccessAsync();
        return JsonConvert.DeserializeObject<EmailMessage>(await responseMessage.Content.ReadAsStringAsync())!;
    }

    public async Task<IEnumerable<EmailMessage>> GetAll()
    {
        using var responseMessage = await _httpClient.GetAsync("emails");
        await responseMessage.EnsureSuccessAsync();
        return JsonConvert.DeserializeObject<List<EmailMessage>>(await responseMessage.Content.ReadAsStringAsync()) ?? [];
    }
}
