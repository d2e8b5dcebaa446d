using System.Text.RegularExpressions;
using TELTATRO.Communication.Core.Configuration;
using TELTATRO.Communication.Core.Model;
using FluentValidation;

namespace TELTATRO.Communication.Core.Validators;

public class SendEmailValidator : AbstractValidator<EmailMessage>
{
    // Only the recipient is checked against the address pattern; the sender is not validated here.
    public SendEmailValidator()
    {
        // Same pattern as EmailAddressValidator, applied to the lowercased recipient. A 'Name
        // <address>' value contains whitespace, so it fails here.
        var validEmailRegex = new Regex(CommunicationConfiguration.RegexForEmailValidator);

        //To Address is required
        RuleFor(msg => msg.ToAddress)
            .NotEmpty()
            .WithMessage("Receipient email address is required");

        //To Address must be a valid email address; a null one gets only the required error above
        RuleFor(msg => msg.ToAddress.ToLower())
            .Matches(validEmailRegex)
            .WithMessage("Receipient is not a valid email address")
            .When(msg => msg.ToAddress != null);

        //Content is required = Body CANNOT be null
        RuleFor(msg => msg.Content)
            .NotEmpty()
            .WithMessage("Email content is required");
    }
}
