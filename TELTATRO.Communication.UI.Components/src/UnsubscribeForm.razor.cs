/*
 * Renders an unsubscribe form as a hand-built Blazor render tree and sends the chosen email and
 * reason to the suppress list. SetParametersAsync first copies the C, R and Email query string
 * values onto the component, then builds a fresh UnsubscribeContact model, prefilled only when
 * Email is a valid address. The EditForm binds a text box and four reason radio buttons to that
 * model. A valid submit runs Submit, which adds the address to the suppress list together with C
 * and R. After success the form is removed and only the confirmation text remains, while failures
 * are shown through ErrorMessageBlock and logged.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using TELTATRO.Communication.Core.Domain.Commands;
using TELTATRO.Communication.Core.Validators;
using TELTATRO.Communication.UI.Components.Commands;
using TELTATRO.Communication.UI.Components.BlazorQueryStringHandling;
using TELTATRO.Common.Logging;
using TELTATRO.Common.OtherExtensions;
using TELTATRO.UI.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Inputs;

namespace TELTATRO.Communication.UI.Components
{
    public class UnsubscribeForm : ComponentBase
    {
        [Inject] private NavigationManager? NavigationManager { get; set; }

        [Inject] private ISuppressListCommands? SuppressListCommands { get; set; }

        [Inject] private IErrorLogger ErrorLogger { get; set; } = default!;

        [QueryStringParameter] public string? C { get; set; }

        [QueryStringParameter] public string? R { get; set; }

        [QueryStringParameter] public string? Email { get; set; }

        [Parameter] public EventCallback Unsubscribed { get; set; }

        /// <summary>
        /// Shown by ErrorMessageBlock on every render; Submit sets it to a validation or exception
        /// message and clears it after success.
        /// </summary>
        private string? errorMessage;
        /// <summary>
        /// Starts true and is set false only by a successful Submit, which switches the instruction
        /// text to the confirmation and drops the EditForm from the render tree.
        /// </summary>
        private bool _isFormVisible = true;
        private UnsubscribeContact? unsubscribeContact;

        /// <summary>
        /// While the form is shown, the instruction is blank when a valid email came from the query
        /// string, because the box is then read-only and prefilled.
        /// </summary>
        private string instructionText =>
            _isFormVisible
                ? IsEmailProvidedInParameters
                    ? ""
                    : "To cancel your subscription, please enter your email address below " +
                      "and click on the unsubscribe button."
                : "Your request has been successfully submitted. Thank you.";

        private bool IsEmailProvidedInParameters => EmailAddressValidator.IsValidEmailAddress(Email);

        public override Task SetParametersAsync(ParameterView parameters)
        {
            // Runs before the base call so the query string values are in place when the model
            // below is built from Email.
            this.SetParametersFromQueryString(NavigationManager);

            base.SetParametersAsync(parameters);

            // Each parameter set replaces the model with a new AggregateID, so an email or reason
            // entered before a parent re-render is reset. An Email such as not-an-email fails
            // validation and becomes an empty string here.
            unsubscribeContact = new UnsubscribeContact
            {
                AggregateID = Guid.NewGuid(),
                Email = EmailAddressValidator.IsValidEmailAddress(Email) ? Email : ""
            };

            return Task.CompletedTask;
        }

        private async Task Submit()
        {
            try
            {
                // Checks the model's email, not the query string one, because the user may have
                // typed it; a blank model email from an invalid query value ends in the else
                // branch.
                if (EmailAddressValidator.IsValidEmailAddress(unsubscribeContact.Email))
                {
                    await SuppressListCommands!.AddEmailAddressToSuppressList(unsubscribeContact.Reason,
                        unsubscribeContact.Email!, C, R);

                    // The form is hidden and the error cleared only after the suppress list call
                    // returns, so a throwing call keeps the form open and shows the exception
                    // message.
                    _isFormVisible = false;
                    errorMessage = null;
                    // Invoked after the local state has been switched to submitted, so a parent
                    // reacting to Unsubscribed sees the form already hidden on the next render.
                    await Unsubscribed.InvokeAsync();
                }
                else
                {
                    errorMessage = "Email address is invalid";
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                ErrorLogger.AddToErrorLog(ex);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");

            builder.OpenComponent<ErrorMessageBlock>(1);
            builder.AddComponentParameter(2, "ErrorMessage", errorMessage);
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "form-group");
            builder.OpenElement(6, "section");
            builder.AddMarkupContent(7, "<h2>Send Email Center</h2>");
            builder.OpenElement(8, "div");
            builder.AddContent(9, instructionText);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            if (_isFormVisible)
            {
                builder.OpenComponent<EditForm>(10);
                builder.AddComponentParameter(11, "Model", unsubscribeContact);
                // Submit is wired to OnValidSubmit, so it runs only after the EditForm's
                // validation of the model passes.
                builder.AddComponentParameter(12, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, Submit));
                builder.AddComponentParameter(13, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                {
                    form.OpenElement(14, "div");
                    form.AddAttribute(15, "class", "form-group");
                    form.OpenElement(16, "div");
                    form.OpenComponent<SfTextBox>(17);
                    form.AddComponentParameter(18, "Placeholder", "Email");
                    // The box is locked when a valid email came from the query string. If that email
                    // failed validation, the box starts empty and open for typing.
                    form.AddComponentParameter(19, "Enabled", !IsEmailProvidedInParameters);
                    form.AddComponentParameter(20, "Width", "400px");
                    form.AddComponentParameter(21, "FloatLabelType", FloatLabelType.Auto);
                    // Value, ValueChanged and ValueExpression together form a two-way binding:
                    // each change writes straight into the model's Email, and the expression
                    // points validation at that property.
                    form.AddComponentParameter(22, "Value", unsubscribeContact!.Email);
                    form.AddComponentParameter(23, "ValueChanged",
                        EventCallback.Factory.Create<string>(this, email => unsubscribeContact!.Email = email));
                    form.AddComponentParameter(24, "ValueExpression",
                        (Expression<Func<string>>)(() => unsubscribeContact!.Email));
                    form.CloseComponent();
                    form.CloseElement();
                    form.CloseElement();

                    form.OpenElement(26, "div");
                    form.AddAttribute(27, "class", "form-group");
                    form.AddMarkupContent(28, "<div>Please take a moment to tell us why you are unsubscribing</div>");
                    // Each option uses eight sequence numbers, from its start to start plus seven,
                    // so starts nine apart never overlap: 29 covers 29 to 36, the next starts at
                    // 38, and the last, 56 to 63, ends before the br at 64.
                    AddReasonOption(form, 29, "The e-mail content does not meet my needs", "Content");
                    AddReasonOption(form, 38, "I am unable to view the e-mail content", "Format");
                    AddReasonOption(form, 47, "I found the e-mails too impersonal", "Impersonal");
                    AddReasonOption(form, 56, "Other reason", "Other");
                    form.CloseElement();

                    form.AddMarkupContent(64, "<br>");
                    form.OpenElement(65, "div");
                    form.OpenComponent<SfButton>(66);
                    form.AddComponentParameter(67, "IsPrimary", true);
                    form.AddComponentParameter(68, "Type", "submit");
                    form.AddComponentParameter(69, "ChildContent", (RenderFragment)(button => button.AddContent(70, "Unsubscribe")));
                    form.CloseComponent();
                    form.CloseElement();
                }));
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        private void AddReasonOption(RenderTreeBuilder builder, int sequence, string label, string value)
        {
            builder.OpenElement(sequence, "div");
            // Every option gets the same Name, so the four buttons form one group. Checked holds
            // the model's current Reason, and each button shows as selected when that value equals
            // its own Value.
            builder.OpenComponent<SfRadioButton<string>>(sequence + 1);
            builder.AddComponentParameter(sequence + 2, "Label", label);
            builder.AddComponentParameter(sequence + 3, "Name", "reason");
            builder.AddComponentParameter(sequence + 4, "Value", value);
            builder.AddComponentParameter(sequence + 5, "Checked", unsubscribeContact!.Reason);
            // Selecting an option writes its value into the model's Reason, which Submit passes on
            // with the email.
            builder.AddComponentParameter(sequence + 6, "CheckedChanged",
                EventCallback.Factory.Create<string>(this, reason => unsubscribeContact!.Reason = reason));
            builder.AddComponentParameter(sequence + 7, "CheckedExpression",
                (Expression<Func<string>>)(() => unsubscribeContact!.Reason));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
