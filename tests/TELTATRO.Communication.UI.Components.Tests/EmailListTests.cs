/*
 * Renders the email list against FakeApi. The list loads asynchronously, so the tests wait for its
 * rows before interacting. One test opens a row's overview dialog and closes it through the
 * overlay. With no route registered, the load gets FakeApi's 404 and an alert appears.
 */
namespace TELTATRO.Communication.UI.Components.Tests;

public class EmailListTests : CommunicationTestContext
{
    [Fact]
    public void ListsEveryEmailAndShowOpensTheOverviewOfThatRow()
    {
        Api.Routes["GET /api/emails"] = () => FakeApi.Json("""
            [{"_id":"0f8fad5b-d9cb-469f-a165-70867728950e","Subject":"Welcome","ToAddress":"jo@example.com","FromAddress":"ops@example.com","Content":"<p>Hi Jo</p>"},
             {"_id":"7c9e6679-7425-40de-944b-e07fc1f90ae7","Subject":"Invoice","ToAddress":"bo@example.com","FromAddress":"ops@example.com","Content":"<p>Hi Bo</p>"}]
            """);

        var cut = Render<EmailList>();
        // WaitForAssertion retries until the asynchronous GET has finished and the grid has
        // re-rendered.
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll("tbody tr").Count));

        // The header texts are compared exactly and in order.
        Assert.Equal(["Subject", "Template Name", "Recepient", "CC Emails", "BCC Email", "From Email", "Manage Records"], cut.FindAll("th").Select(th => th.TextContent));
        Assert.Empty(cut.FindAll(".e-dialog"));

        // The second row is clicked so the test shows the dialog takes its data from the clicked
        // row, not from the first one.
        cut.FindAll("tbody tr")[1].QuerySelector("button")!.Click();

        Assert.Equal("Email Overview", cut.Find(".e-dlg-header").TextContent);
        Assert.Equal("Invoice", cut.Find("#Subject").GetAttribute("value"));
        Assert.Equal("bo@example.com", cut.Find("#RCPT").GetAttribute("value"));
        Assert.Equal("<p>Hi Bo</p>", cut.Find("#EmailContent").GetAttribute("value"));

        cut.Find(".e-dlg-overlay").Click();
        Assert.Empty(cut.FindAll(".e-dialog"));
    }

    [Fact]
    public void AFailedLoadIsShown()
    {
        var cut = Render<EmailList>();

        // No GET route is set in this test, so FakeApi answers with 404.
        cut.WaitForAssertion(() => Assert.StartsWith("Request failed with status 404", cut.Find(".alert-danger").TextContent));
    }
}
