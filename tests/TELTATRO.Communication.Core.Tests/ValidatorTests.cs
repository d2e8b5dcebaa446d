/*
 * Checks the email address validators, the send-email validator and the message-block validator.
 * The address check allows a bare address, or a display name before one address in angle brackets.
 * The send validator wants a bare recipient and content. A block applies only while it is not
 * archived and its template name matches exactly.
 */
using TELTATRO.Communication.Core.Model;
using TELTATRO.Communication.Core.Repositories;
using TELTATRO.Communication.Core.Validators;

namespace TELTATRO.Communication.Core.Tests;

public class ValidatorTests
{
    [Theory]
    [InlineData("jo@example.com", true)]
    [InlineData("Jo Smith <jo@example.com>", true)]
    [InlineData("\"Smith, Jo\" <jo@example.com>", true)]
    [InlineData("<jo@example.com>", true)]
    [InlineData("Jo, Smith <jo@example.com>", false)]
    [InlineData("\"Jo \"X\" Smith\" <jo@example.com>", false)]
    [InlineData("Jo <jo@example.com> <x@example.com>", false)]
    [InlineData("Jo <jo@example.com", false)]
    [InlineData("jo@example", false)]
    [InlineData("", false)]
    public void EmailAddressValidatorAcceptsBareAndWellFormedDisplayNames(string input, bool valid)
    {
        Assert.Equal(valid, input.IsValidEmailAddress());
    }

    [Fact]
    public void AsValidEmailAddressReturnsOnlyTheAddress()
    {
        // The input is trimmed and only the address inside the brackets is returned; invalid or
        // null input gives null.
        Assert.Equal("jo@example.com", " Jo Smith <jo@example.com> ".AsValidEmailAddress());
        Assert.Null("not an address".AsValidEmailAddress());
        Assert.Null(((string?)null).AsValidEmailAddress());
    }

    [Fact]
    public void SendEmailValidatorNeedsAPlainRecipientAndContent()
    {
        var validator = new SendEmailValidator();

        Assert.True(validator.Validate(new EmailMessage { ToAddress = "Jo@Example.com", Content = "Hi" }).IsValid);

        // The display-name form that passes IsValidEmailAddress fails here, so the recipient must
        // be a bare address, though its case does not matter.
        var displayName = validator.Validate(new EmailMessage { ToAddress = "Jo <jo@example.com>", Content = "Hi" });
        Assert.Contains(displayName.Errors, e => e.ErrorMessage == "Receipient is not a valid email address");

        var noRecipient = validator.Validate(new EmailMessage { Content = "Hi" });
        Assert.Contains(noRecipient.Errors, e => e.ErrorMessage == "Receipient email address is required");

        var noContent = validator.Validate(new EmailMessage { ToAddress = "jo@example.com" });
        Assert.Contains(noContent.Errors, e => e.ErrorMessage == "Email content is required");
    }

    [Fact]
    public async Task MessageBlockValidatorBlocksOnlyLiveBlocks()
    {
        var validator = new MessageBlockValidator(new MessageBlocks(
            new MessageBlock { TemplateName = "Promo", IsArchived = false },
            new MessageBlock { TemplateName = "Old", IsArchived = true }));

        Assert.True(await validator.IsMessageBlocked("Promo"));
        Assert.False(await validator.IsMessageBlocked("Old"));
        // Matching is case-sensitive, and a null name is not blocked.
        Assert.False(await validator.IsMessageBlocked("promo"));
        Assert.False(await validator.IsMessageBlocked(null!));
    }

    /// <summary>
    /// Only GetAll is implemented; the other methods throw, so any other call from the validator
    /// would fail the test.
    /// </summary>
    private sealed class MessageBlocks(params MessageBlock[] blocks) : IMessageBlockRepository
    {
        public Task<IEnumerable<MessageBlock>> GetAll() => Task.FromResult<IEnumerable<MessageBlock>>(blocks);
        public Task Create(MessageBlock messageBlock) => throw new NotSupportedException();
        public Task AddMany(MessageBlock[] messageBlocks) => throw new NotSupportedException();
        public Task Update(MessageBlock messageBlock) => throw new NotSupportedException();
        public Task DeleteAll() => throw new NotSupportedException();
        public Task<MessageBlock> GetByID(Guid id) => throw new NotSupportedException();
        public Task<int> Count() => throw new NotSupportedException();
    }
}
