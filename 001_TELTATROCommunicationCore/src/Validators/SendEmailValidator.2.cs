using FluentValidation;
using TELTATRO.Communication.Core.Model;
using System.Text.RegularExpressions;

namespace TELTATRO.Communication.Core.Validators
{
    public class SendEmailValidator : AbstractValidator<EmailMessage>
    {
        public SendEmailValidator()
        {
            Regex emailValidator = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");
            RuleFor(msg => msg.ToAddress).NotEmpty().WithMessage("Receipient email address is required");
            RuleFor(msg => msg.ToAddress.ToLower()).Matches(emailValidator).WithMessage("Receipient is not a valid email address");
            RuleFor(msg => msg.Content).NotEmpty().WithMessage("Email content is required");
        }
    }
}
