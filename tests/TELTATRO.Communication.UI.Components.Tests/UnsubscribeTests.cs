/*
 * Drives the suppress-list screens. UnsubscribedContacts loads its rows, deletes one through its
 * button and then reloads. UnsubscribeForm reads the address and IDs from the current URL's query
 * string and posts them. The routes here share the rows list, so a DELETE changes what the next
 * GET returns.
 */
using Bunit.TestDoubles;
using Microsoft.Extensions.DependencyInjection;

namespace TELTATRO.Communication.UI.Components.Tests;

public class UnsubscribeTests : CommunicationTestContext
{
    [Fact]
    public void UnsubscribedListRemovesAnEntryThenReloads()
    {
        var rows = new List<string>
        {
            """{"_id":"0f8fad5b-d9cb-469f-a165-70867728950e","Email":"jo@example.com","ProviderType":"Email"}""",
            """{"_id":"7c9e6679-7425-40de-944b-e07fc1f90ae7","Email":"bo@example.com","ProviderType":"Email"}""",
        };
        // The JSON is built on every call, so each GET reflects any removals made so far.
        Api.Routes["GET /api/suppress-lists"] = () => FakeApi.Json($"[{string.Join(",", rows)}]");
        Api.Routes["DELETE /api/suppress-lists/0f8fad5b-d9cb-469f-a165-70867728950e"] = () =>
        {
            // The deleted entry is the first one, so after this the next GET returns a single row.
            rows.RemoveAt(0);
            return new HttpResponseMessage(System.Net.HttpStatusCode.NoContent);
        };

        var cut = Render<UnsubscribedContacts>();
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("tbody tr").Count));

        cut.Find("tbody tr button").Click();

        cut.WaitForAssertion(() => Assert.Equal("bo@example.com", Assert.Single(cut.FindAll("tbody tr")).Children[1].TextContent));
        Assert.Equal(
            ["GET /api/suppress-lists", "DELETE /api/suppress-lists/0f8fad5b-d9cb-469f-a165-70867728950e", "GET /api/suppress-lists"],
            Api.Requests.Select(r => $"{r.Method} {r.Path}"));

        // The remaining row's ID has no DELETE route, so FakeApi answers 404 and the error alert
        // appears.
        cut.Find("tbody tr button").Click();

        Assert.StartsWith("Request failed with status 404", cut.Find(".alert-danger").TextContent);
    }

    [Fact]
    public void UnsubscribeFormTakesTheQueryAndAddsTheAddress()
    {
        Api.Routes["POST /api/suppress-lists/emails"] = () => new HttpResponseMessage(System.Net.HttpStatusCode.Created);
        // The form reads its query from the NavigationManager, so the URL has to be set before
        // rendering.
        Services.GetRequiredService<BunitNavigationManager>().NavigateTo("/unsubscribe?Email=jo@example.com&C=7&R=9");
        var unsubscribed = 0;

        var cut = Render<UnsubscribeForm>(ps => ps.Add(c => c.Unsubscribed, () => unsubscribed++));
        Assert.Equal("jo@example.com", cut.Find("input.e-input").GetAttribute("value"));
        // A valid address taken from the query is shown disabled, while the invalid one in the
        // last test leaves the input editable.
        Assert.True(cut.Find("input.e-input").HasAttribute("disabled"));

        // This picks the reason input whose value is "Format", which is sent as Reason in the
        // body.
        cut.Find("input[value=Format]").Change("Format");
        cut.Find("form").Submit();

        var (_, path, body) = Assert.Single(Api.Requests);
        Assert.Equal("/api/suppress-lists/emails", path);
        // The C and R query values are sent as CampaignID and ContactListID.
        Assert.Equal("""{"Email":"jo@example.com","Reason":"Format","CampaignID":"7","ContactListID":"9"}""", body);
        Assert.Contains("Your request has been successfully submitted. Thank you.", cut.Markup);
        Assert.Empty(cut.FindAll("form"));
        Assert.Equal(1, unsubscribed);
    }

    [Fact]
    public void UnsubscribeFormRefusesAnInvalidEmail()
    {
        Services.GetRequiredService<BunitNavigationManager>().NavigateTo("/unsubscribe?Email=jo@example");
        var cut = Render<UnsubscribeForm>();
        Assert.False(cut.Find("input.e-input").HasAttribute("disabled"));

        cut.Find("input.e-input").Change("jo@example");
        cut.Find("form").Submit();

        // Validation runs before any request, so Api.Requests stays empty and the form remains on
        // screen.
        Assert.Equal("Email address is invalid", cut.Find(".alert-danger").TextContent);
        Assert.Empty(Api.Requests);
        Assert.NotEmpty(cut.FindAll("form"));
    }
}
