/*
 * Checks how an SMS message picks among its providers. The preferred provider goes first, then the
 * rest by TryOrder, moving on after a failed or throwing send until one succeeds or all have been
 * tried. Missing input ends the attempt before any provider is called.
 */
using TELTATRO.Communication.Core.Domain.Model;
using TELTATRO.Communication.Core.Domain.Model.Parts;
using TELTATRO.Communication.Core.Enums;

namespace TELTATRO.Communication.Core.Tests;

public class SmsFailoverTests
{
    /// <summary>
    /// The message starts in Requested status with an empty context, and the providers are passed
    /// in the order given.
    /// </summary>
    private static SmsMessage Message(SmsOptions options, params FakeSmsProvider[] providers)
        => new(MessageStatus.Requested, options, new MessageContext(), new SmsProviders(providers));

    private static readonly Func<SmsOptions, ProviderResponse> Ok = _ => new ProviderResponse(true, 200);

    [Fact]
    public async Task PreferredProviderIsTriedFirst()
    {
        var first = new FakeSmsProvider("A", 1, Ok);
        var preferred = new FakeSmsProvider("B", 2, Ok);

        // B has the higher TryOrder but is preferred, so it is tried first and succeeds, and A is
        // never called.
        var result = await Message(new SmsOptions { ToMobile = "555", Message = "Hi", PreferredProviderCode = "B" }, first, preferred).TryProviders();

        Assert.True(result.CommandWasSuccessful);
        Assert.Equal("B", result.ProviderCode);
        Assert.Empty(first.Sent);
    }

    [Fact]
    public async Task FailedOrThrowingProvidersFallBackInTryOrder()
    {
        var failing = new FakeSmsProvider("A", 1, _ => new ProviderResponse(false, 500));
        var throwing = new FakeSmsProvider("B", 2, _ => throw new HttpRequestException("down"));
        var working = new FakeSmsProvider("C", 3, Ok);

        // Passed in reverse, the providers are still tried as A, B, C; B's exception is caught,
        // and C's success reports "Message Queued".
        var result = await Message(new SmsOptions { ToMobile = "555", Message = "Hi" }, working, throwing, failing).TryProviders();

        Assert.Equal(("C", "Message Queued"), (result.ProviderCode, result.CommandMessage));
        Assert.Single(failing.Sent);
        Assert.Single(throwing.Sent);
    }

    [Fact]
    public async Task GivesUpWhenEveryProviderFailsOrInputIsMissing()
    {
        var failing = new FakeSmsProvider("A", 1, _ => new ProviderResponse(false, 500));

        var allFailed = await Message(new SmsOptions { ToMobile = "555", Message = "Hi" }, failing).TryProviders();
        var noNumber = await Message(new SmsOptions { ToMobile = " ", Message = "Hi" }, failing).TryProviders();
        var noText = await Message(new SmsOptions { ToMobile = "555", Message = "" }, failing).TryProviders();

        Assert.Equal("Tried all providers without success. Giving up.", allFailed.CommandMessage);
        Assert.Equal("No mobile phone number provided", noNumber.CommandMessage);
        Assert.Equal("No message provided", noText.CommandMessage);
        Assert.False(allFailed.CommandWasSuccessful || noNumber.CommandWasSuccessful || noText.CommandWasSuccessful);
        // Only the all-failed case reached the provider: a whitespace mobile number and an empty
        // message are refused before any send.
        Assert.Single(failing.Sent);
    }
}
