/*
 * Sends suppress-list changes to the communication API through the typed HttpClient that
 * ServicesExtensions registers: a JSON POST adds an address and a DELETE by id removes an entry,
 * and each response goes to EnsureSuccessAsync before it is disposed.
 */
using TELTATRO.Communication.Core.Model;
using TELTATRO.Communication.UI.Components.Extensions;

namespace TELTATRO.Communication.UI.Components.Commands;

internal sealed class SuppressListCommands : ISuppressListCommands
{
    private readonly HttpClient _httpClient;

    public SuppressListCommands(
        HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public async Task AddEmailAddressToSuppressList(string suppressReason, string email, string campaignID, string contactListID)
    {
        using var responseMessage = await _httpClient.PostAsJson("suppress-lists/emails", new AddEmailToSuppressListRequest
        {
            Reason = suppressReason,
            Email = email,
            CampaignID = campaignID,
            ContactListID=contactListID,

        });


        await responseMessage.EnsureSuccessAsync();
    }

    public async Task RemoveFromSuspendedList(Guid id)
    {
        using var responseMessage = await _httpClient.DeleteAsync($"suppress-lists/{id}");
        await responseMessage.EnsureSuccessAsync();
    }


}
