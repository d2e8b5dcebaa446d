/*
 * Checks how the command extensions turn incoming commands into messages. A build-and-send-email
 * command fans out to one email message per usable recipient, and the SMS commands, whether built
 * in code or read from JSON, each become a single text message.
 */
using DocumentBuilder.Contracts;
using Newtonsoft.Json;
using TELTATRO.Communication.Contracts;
using TELTATRO.Communication.Contracts.Parts;
using TELTATRO.Communication.Core.Extensions;

namespace TELTATRO.Communication.Core.Tests;

public class CommandExtensionsTests
{
    [Fact]
    public void BuildAndSendEmailBecomesOneMessagePerValidRecipient()
    {
        var command = new BuildAndSendEmail
        {
            ID = Guid.NewGuid(),
            TenantCode = " ACME ",
            DocumentParametersSource = new DocumentParametersSource(true) { TemplateFriendlyID = "welcome" },
            EmailParametersSource = new EmailParametersSource { Subject = "Hello", FromAddress = "from@example.com" },
        };

        // Of five recipients only two survive: blank, malformed and null entries are dropped, and
        // the display-name form is kept whole but trimmed.
        var messages = command.ToEmailMessages("<p>Hi</p>", ["a@example.com", " ", "not-an-address", " Bo <b@example.com> ", null!]).ToList();

        Assert.Equal(["a@example.com", "Bo <b@example.com>"], messages.Select(m => m.ToAddress));
        Assert.All(messages, m =>
        {
            // Every message carries the command's ID, so all messages from one command share it;
            // the tenant code arrives trimmed of its spaces.
            Assert.Equal(command.ID, m._id);
            Assert.Equal("ACME", m.TenantCode);
            Assert.Equal("welcome", m.TemplateFriendlyID);
            Assert.Equal("<p>Hi</p>", m.Content);
        });
    }

    [Fact]
    public void SmsCommandsBecomeTextMessages()
    {
        var built = new BuildAndSendSMS
        {
            DocumentParametersSource = new DocumentParametersSource(true) { TemplateFriendlyID = "reminder" },
            SMSParametersSource = new SMSParametersSource { ToMobile = "555-1234", PreferredProviderCode = "TW" },
        }.ToSMSMessage("Your visit is tomorrow");

        Assert.Equal(("reminder", "555-1234", "Your visit is tomorrow", "TW"), (built.TemplateName, built.ToMobile, built.Content, built.PreferredProviderCode));

        var received = JsonConvert.DeserializeObject<SendSMS>("""{"TenantCode":"ACME","ToMobile":"555-9876","Content":"Hi"}""")!;
        Assert.Equal("ACME", received.TenantCode);

        var plain = received.ToSMSMessage();
        // A SendSMS has no template, so its message has a null TemplateName while the content
        // passes straight through.
        Assert.Null(plain.TemplateName);
        Assert.Equal("Hi", plain.Content);
    }
}
