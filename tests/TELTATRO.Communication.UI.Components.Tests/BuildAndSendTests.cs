/*
 * Drives the build-and-send email and SMS forms through their inputs and checks what each one
 * publishes on the in-memory bus. Email sagas land on the "Communication" queue and SMS sagas land
 * on "LegacyService". Each test reads the serialized saga as text and looks for JSON fragments in
 * it. The second class builds its context without the in-memory bus, so a submit shows the publish
 * failure on the form.
 */
using DocumentBuilder.Contracts;
using TELTATRO.Communication.Contracts;
using TELTATRO.Communication.Contracts.Parts;
using TELTATRO.Messaging.Core.Workflow.Parameters;

namespace TELTATRO.Communication.UI.Components.Tests;

public class BuildAndSendTests : CommunicationTestContext
{
    [Fact]
    public void BuildAndSendEmailPublishesItsSaga()
    {
        // The form receives its task parameters object from the caller, and the fields changed
        // below are bound into it before the submit publishes.
        var cut = Render<NewBuildAndSendEmail>(ps => ps.Add(c => c.BuildAndSendEmail, new BuildDocumentAndSendEmailTaskParameters { ID = Guid.NewGuid(), TenantCode = "ACME" }));

        cut.Find("#TemplateName").Change("welcome");
        cut.Find("#Group").Change("ACME");
        cut.Find("#Subject").Change("Welcome aboard");
        cut.Find("#ToAddress").Change("jo@example.com");
        cut.Find("#editForm").Submit();

        // Assert.Single also proves that one submit publishes exactly one saga on this queue.
        var saga = Assert.Single(Bus.MessagesOn("Communication"));
        Assert.Contains("\"BuildDocumentAndSendEmail\"", saga);
        Assert.Contains("\"TemplateFriendlyID\":\"welcome\"", saga);
        Assert.Contains("\"ToAddress\":\"jo@example.com\"", saga);
        Assert.Equal("Email has been sent successfully. Send a new one?", cut.Find("#instruction-text").TextContent);
        // After a successful send the confirmation takes the place of the form, so no #editForm is
        // left.
        Assert.Empty(cut.FindAll("#editForm"));
    }

    [Fact]
    public void BuildAndSendSmsPublishesItsSaga()
    {
        var cut = Render<NewBuildAndSendSMS>(ps => ps.Add(c => c.BuildAndSendSMS, new BuildAndSendSMS { ID = Guid.NewGuid(), TenantCode = "ACME" }));

        cut.Find("#TemplateName").Change("reminder");
        cut.Find("#ToName").Change("555-1234");
        cut.Find("#editForm").Submit();

        var saga = Assert.Single(Bus.MessagesOn("LegacyService"));
        Assert.Contains("\"BuildDocumentAndSendSMS\"", saga);
        Assert.Contains("\"TemplateFriendlyID\":\"reminder\"", saga);
        Assert.Contains("\"ToMobile\":\"555-1234\"", saga);
        // The text is compared after trimming, so whitespace around it in the markup does not
        // matter.
        Assert.Equal("SMS has been sent successfully. Send a new one?", cut.Find("#instruction-text").TextContent.Trim());
    }

    [Fact]
    public void PagesHandTheConfiguredTenantAndKeyToTheirForms()
    {
        // The page gets no parameters, so the "ACME" tenant code asserted below has to come from
        // the CommunicationBlick:TenantCode setting that the test context registers.
        var sms = Render<BuildAndSendSMSPage>();

        sms.Find("#TemplateName").Change("reminder");
        sms.Find("#editForm").Submit();

        Assert.Contains("\"TenantCode\":\"ACME\"", Assert.Single(Bus.MessagesOn("LegacyService")));
    }
}

/// <summary>
/// Passing withBus: false leaves out the in-memory bus, so the forms fall back to the publisher
/// that ConfigureServices registers, and publishing fails with the "No message bus is configured"
/// text.
/// </summary>
public class BuildAndSendWithoutBusTests() : CommunicationTestContext(withBus: false)
{
    [Fact]
    public void FailedPublishIsShownOnBothForms()
    {
        var email = Render<NewBuildAndSendEmail>(ps => ps.Add(c => c.BuildAndSendEmail, new BuildDocumentAndSendEmailTaskParameters
        {
            ID = Guid.NewGuid(),
            TenantCode = "ACME",
            DocumentParametersSource = new DocumentParametersSource(true),
            EmailParametersSource = new EmailParametersSource(),
        }));
        var sms = Render<NewBuildAndSendSMS>(ps => ps.Add(c => c.BuildAndSendSMS, new BuildAndSendSMS { ID = Guid.NewGuid(), TenantCode = "ACME" }));

        email.Find("#editForm").Submit();
        sms.Find("#editForm").Submit();

        Assert.StartsWith("No message bus is configured", email.Find("#error-message.alert-danger").TextContent);
        Assert.StartsWith("No message bus is configured", sms.Find("#error-message.alert-danger").TextContent);
        // On a failed publish the email form stays rendered, so the user can submit again.
        Assert.NotEmpty(email.FindAll("#editForm"));
    }
}
