/*
 * Checks that the quick SMS sender wraps each text in a saga and publishes it to the Saga channel,
 * and that a refused publish is logged rather than thrown.
 */
using TELTATRO.Communication.Core.ApplicationServices;
using TELTATRO.Messaging.Core.ServiceBus;
using TELTATRO.Messaging.Core.Workflow;

namespace TELTATRO.Communication.Core.Tests;

public class QuickSMSSenderTests
{
    [Fact]
    public async Task PlainAndTemplatedSmsReachTheSagaChannel()
    {
        var bus = new InMemoryServiceBusPublisherFactory<Saga>();
        var logger = new RecordingErrorLogger();
        var sender = new QuickSMSSender(bus, logger);

        await sender.SendPlainSMS(" ACME ", "Hello there", "555-1234");
        await sender.SendSMSWithTemplate("ACME", "reminder", new Dictionary<string, object> { ["Name"] = "Jo" }, "555-9876");

        // The sagas are read back from the channel named Saga in publish order; the first shows
        // the tenant code trimmed of its spaces.
        var messages = bus.MessagesOn("Saga").ToList();
        Assert.Equal(2, messages.Count);
        Assert.Contains("\"SendSMS\"", messages[0]);
        Assert.Contains("\"TenantCode\":\"ACME\"", messages[0]);
        Assert.Contains("Hello there", messages[0]);
        Assert.Contains("\"BuildDocumentAndSendSMS\"", messages[1]);
        Assert.Contains("reminder", messages[1]);
        Assert.Contains("555-9876", messages[1]);
        // The $type entry shows the saga was serialised with type names.
        Assert.Contains("$type", messages[1]);
        Assert.Empty(logger.Entries);
    }

    [Fact]
    public async Task RefusedHandOffIsLogged()
    {
        var logger = new RecordingErrorLogger();
        var sender = new QuickSMSSender(new RefusingPublisherFactory<Saga>(), logger);

        await sender.SendPlainSMS("ACME", "Hello there", "555-1234");
        await sender.SendSMSWithTemplate("ACME", "reminder", new Dictionary<string, object>(), "555-9876");

        // Each refusal is logged once, with the recipient, the content or template name and the
        // bus's own message after the colon.
        Assert.Equal(
            ["Could not SendSMS() to 555-1234 with content 'Hello there': bus down",
             "Could not SendSMS() to 555-9876 for template 'reminder': bus down"],
            logger.Entries);
    }
}
