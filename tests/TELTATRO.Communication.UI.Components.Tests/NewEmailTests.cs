/*
 * Exercises the NewEmail compose form. RenderForm fills it with recipients, a subject, HTML
 * content, one attachment, a tenant, a key and server credentials, and collects the EmailQueued
 * callbacks in _queued. The tests check the saga published on the "Communication" queue, the
 * validation that blocks sending, cancelling through BeforeEmailQueued, and the key-length check
 * made at render time. The no-bus class checks the notice shown when publishing fails.
 */
using TELTATRO.Communication.UI.Components.Model;
using TELTATRO.Messaging.Core.ServiceBus;

namespace TELTATRO.Communication.UI.Components.Tests;

public class NewEmailTests : CommunicationTestContext
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this list starts empty every time.
    /// </summary>
    private readonly List<EnqueueTaskResponse> _queued = [];

    /// <summary>
    /// The BeforeEmailQueued callback is always added, so when beforeQueued is null it simply does
    /// nothing.
    /// </summary>
    private IRenderedComponent<NewEmail> RenderForm(Action<BeforeEmailQueuedEventArgs>? beforeQueued = null)
        => Render<NewEmail>(ps => ps
            .Add(c => c.EmailMessageSpecification, new EmailMessageSpecification
            {
                ToAddresses = ["jo@example.com"],
                CcAddresses = ["bo@example.com"],
                Subject = "Quarterly report",
                Content = "<p>See attached</p>",
                InitialFileAttachments = [new FileAttachment { FileName = "report.txt", ContentType = "text/plain", FileBytes = "hello"u8.ToArray(), SizeInBytes = 5 }],
            })
            .Add(c => c.TenantCode, " ACME ")
            .Add(c => c.PasswordEncryptionKey, EncryptionKey)
            .Add(c => c.EmailFromAddress, "ops@example.com")
            .Add(c => c.EmailServerUsername, "ops")
            .Add(c => c.EmailServerPassword, "server-secret")
            .Add(c => c.EmailQueued, response => _queued.Add(response))
            .Add(c => c.BeforeEmailQueued, args => beforeQueued?.Invoke(args)));

    private static AngleSharp.Dom.IElement SendButton(IRenderedComponent<NewEmail> cut) => cut.Find(".compose-email-form__btn-submit");

    [Fact]
    public void SendEmailPagePublishesTheTypedEmailAndConfirmsTheSend()
    {
        var cut = Render<SendEmailPage>();
        // Typing into the multiselect and pressing Enter turns the text into a recipient chip.
        var toInput = cut.Find(".e-multiselect input");
        toInput.Input("jo@example.com");
        toInput.KeyDown("Enter");
        cut.Find("input[id$=subject]").Change("Quarterly report");
        cut.Find(".e-richtexteditor textarea").Change("<p>Hello</p>");

        cut.Find(".compose-email-form__btn-submit").Click();

        var saga = Assert.Single(Bus.MessagesOn("Communication"));
        Assert.Contains("\"ToAddresses\":\"jo@example.com\"", saga);
        Assert.Contains("\"Subject\":\"Quarterly report\"", saga);
        Assert.Contains("\"TenantCode\":\"ACME\"", saga);
        Assert.Equal("Email has been sent successfully.", cut.Find("#success-message").TextContent);
    }

    [Fact]
    public void SendPublishesTheSagaWithRecipientsSubjectContentAndAttachment()
    {
        var cut = RenderForm();

        SendButton(cut).Click();

        var saga = Assert.Single(Bus.MessagesOn("Communication"));
        Assert.Contains("\"ToAddresses\":\"jo@example.com\"", saga);
        Assert.Contains("\"CCAddresses\":\"bo@example.com\"", saga);
        Assert.Contains("\"Subject\":\"Quarterly report\"", saga);
        // The editor's HTML is expected wrapped in html tags, so the form wraps the content before
        // it publishes.
        Assert.Contains("\"Content\":\"<html><p>See attached</p></html>\"", saga);
        Assert.Contains("\"TenantCode\":\"ACME\"", saga);
        Assert.Contains("\"AttachmentFileName\":\"report.txt\"", saga);
        Assert.Contains("\"Attachment\":\"aGVsbG8=\"", saga);
        Assert.Contains("\"EncryptedPassword\":\"", saga);
        Assert.DoesNotContain("server-secret", saga);
        // A single successful EmailQueued response shows the callback fires once, after the
        // publish.
        Assert.True(Assert.Single(_queued).WasSuccessful);
        Assert.Empty(cut.FindAll(".alert-danger"));
    }

    [Fact]
    public void AnInvalidAddressDisablesSend()
    {
        var cut = RenderForm();
        var toInput = cut.Find(".e-multiselect input");

        toInput.Input("not-an-address");
        toInput.KeyDown("Enter");

        Assert.True(SendButton(cut).HasAttribute("disabled"));
        // There are two chips, the preset recipient and the invalid one, and removing the last one
        // enables Send again.
        Assert.Equal(2, cut.Find(".e-multiselect").QuerySelectorAll(".e-chips").Length);

        cut.Find(".e-multiselect .e-chips:last-of-type .e-chips-close").Click();

        Assert.False(SendButton(cut).HasAttribute("disabled"));
    }

    [Fact]
    public void CancelledBeforeEmailQueuedPublishesNothing()
    {
        // Setting Cancel in BeforeEmailQueued stops the send before anything is published and
        // before EmailQueued is raised.
        var cut = RenderForm(args => args.Cancel = true);

        SendButton(cut).Click();

        Assert.Empty(Bus.MessagesOn("Communication"));
        Assert.Empty(_queued);
        // After a cancel the button is enabled again, so the user can retry.
        Assert.False(SendButton(cut).HasAttribute("disabled"));
    }

    [Fact]
    public void AKeyWithoutThirtyTwoSymbolsIsRefused()
    {
        // The key is checked while rendering, so Render itself throws, and
        // Assert.Throws<Exception> accepts only that exact exception type.
        var refused = Assert.Throws<Exception>(() => Render<NewEmail>(ps => ps
            .Add(c => c.EmailMessageSpecification, new EmailMessageSpecification())
            .Add(c => c.TenantCode, "ACME")
            .Add(c => c.PasswordEncryptionKey, "too-short")));

        Assert.Equal("PasswordEncryptionKey should be specified and have 32 symbols", refused.Message);
    }

    [Fact]
    public void MissingSubjectIsRequired()
    {
        var cut = RenderForm();
        // Find returns the first form-control input that is not read-only, which in this form is
        // the subject.
        cut.Find($"input.form-control:not([readonly])").Change("");

        SendButton(cut).Click();

        Assert.Empty(Bus.MessagesOn("Communication"));
        Assert.Contains("Required", cut.Find(".compose-email-form__validation-subject").TextContent);
    }
}

public class NewEmailWithoutBusTests() : CommunicationTestContext(withBus: false)
{
    [Fact]
    public void FailedPublishShowsNotSentYet()
    {
        var cut = Render<NewEmail>(ps => ps
            .Add(c => c.EmailMessageSpecification, new EmailMessageSpecification { ToAddresses = ["jo@example.com"], Subject = "Hi", Content = "Hello" })
            .Add(c => c.TenantCode, "ACME")
            .Add(c => c.PasswordEncryptionKey, EncryptionKey));

        // No bus is registered in this class, so the publish fails and the form shows a retry
        // notice instead of throwing.
        cut.Find(".compose-email-form__btn-submit").Click();

        Assert.Equal("Not sent yet — please try again in a minute.", cut.Find(".alert-danger").TextContent);
    }
}
