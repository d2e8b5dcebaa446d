using TELTATRO.Common;
using TELTATRO.Common.Logging;
using TELTATRO.Common.OtherExtensions;
using TELTATRO.Communication.Core;
using TELTATRO.Communication.Core.Extensions;
using TELTATRO.Communication.Core.Validators;
using TELTATRO.Communication.UI.Components.Exceptions;
using TELTATRO.Communication.UI.Components.Extensions;
using TELTATRO.Communication.UI.Components.Model;
using TELTATRO.Messaging.Core;
using TELTATRO.Messaging.Core.ServiceBus;
using TELTATRO.Messaging.Core.ServiceBus.Configuration;
using TELTATRO.Messaging.Core.Workflow;
using TELTATRO.Messaging.Core.Workflow.BuilderExtensions;
using TELTATRO.Messaging.Core.Workflow.Parameters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Newtonsoft.Json;
using Syncfusion.Blazor.DropDowns;

namespace TELTATRO.Communication.UI.Components;

public partial class NewEmail
{
    /// <summary>
    /// Whether any entry in the To/CC/BCC multiselects is an invalid email; disables the Send button.
    /// </summary>
    private bool _hasInvalidEmails;

    /// <summary>
    /// Shown when the send didn't complete in time or publishing failed. The user should
    /// wait a minute and check the inbox before re-sending.
    /// </summary>
    private const string _notSentYetMessage = "Not sent yet — please try again in a minute.";

    /// <summary>
    /// How long to wait for the send to complete before showing the "not sent yet" message.
    /// </summary>
    [Parameter]
    public TimeSpan SendTimeLimit { get; set; } = TimeSpan.FromSeconds(60);

    /// <summary>
    /// Per-instance UID baked into every input's id/name. Lets multiple NewEmail popups coexist
    /// in the same page without colliding on field ids.
    /// </summary>
    private readonly string _formUid = Guid.NewGuid().ToString().Replace("-", "");

    /// <summary>
    /// True while a send is in flight. Disables the Send button and shows the spinner.
    /// </summary>
    private bool _isSending;

    /// <summary>
    /// The send task started by the last Send click. A click while it is still running
    /// reuses it instead of building a new saga with a fresh InstanceID.
    /// </summary>
    private Task? _currentSend;

    /// <summary>
    /// InstanceID of the in-flight saga. Generated once on first Send click and reused
    /// across re-clicks until publish completes.
    /// </summary>
    private Guid? _sagaInstanceID;

    /// <summary>
    /// Human-readable failure shown beneath the form when sending fails. Cleared on success.
    /// </summary>
    private string? _errorMessage;

    /// <summary>
    /// CSS class that is applied to the component's root 'div'.
    /// Classes of the inner elements are built from it with <see cref="GetCssClass"/>, e.g.
    /// .compose-email-form__instruction-text or .compose-email-form__btn-submit
    /// </summary>
    private const string _mainCssClass = "compose-email-form";

    /// <summary>
    /// Determines whether the 'CC:' field and validation message are rendered
    /// </summary>
    private bool _isCcVisible = false;

    /// <summary>
    /// Determines whether the 'BCC:' field and validation message are rendered
    /// </summary>
    private bool _isBccVisible = false;

    /// <summary>
    /// Populated from <see cref="EmailMessageSpecification.InitialFileAttachments"/>
    /// in SetParametersAsync and bound to the attachment-preview span. When the user
    /// clicks the compose-email-form__btn-delete-attachment button it is removed from this collection but
    /// remains in <see cref="EmailMessageSpecification.InitialFileAttachments"/>
    /// </summary>
    private List<FileAttachment> _attachments = null!;

    /// <summary>
    /// Images inserted in the rich text editor are saved as Base64 rather than as blobs
    /// </summary>
    private const bool _richTextEditorShouldInsertImagesAsBase64 = true;

    /// <summary>
    /// Personalised data/logic source.
    /// It contains To, CC, BCC, Subject and email content.
    /// Values of the rendered inputs are bound against the corresponding properties of this object
    /// </summary>
    [Parameter, EditorRequired]
    public EmailMessageSpecification EmailMessageSpecification { get; set; } = default!;

    /// <summary>
    /// Internal edit context that will be used for building the EditForm
    /// </summary>
    private EditContext _editContext = default!;

    /// <summary>
    /// TenantCode to use when enqueueing the send email task.
    /// </summary>
    [Parameter, EditorRequired]
    public string TenantCode { get; set; } = default!;

    /// <summary>
    /// Determines whether the Template Name field and validation message are rendered
    /// </summary>
    [Parameter]
    public bool ShowTemplateNameInput { get; set; } = false;

    /// <summary>
    /// Markup to render at the top of the control
    /// </summary>
    [Parameter]
    public RenderFragment? AboveForm { get; set; }

    /// <summary>
    /// Event callback that is triggered when the Email has been sent to the service-bus to be picked up
    /// </summary>
    [Parameter]
    public EventCallback<EnqueueTaskResponse> EmailQueued { get; set; }

    /// <summary>
    /// Text shown in the 'To', 'CC' and 'BCC' fields when no suggested recipient matches
    /// </summary>
    private const string _noRecordsHintText = "Type an email and press Enter";

    /// <summary>
    /// Rendered as the data-form-is-submitted attribute of the root element to mark whether the form has been submitted
    /// </summary>
    private bool _isEmailSubmitted = false;

    /// <summary>
    /// Possible email recipients offered in the 'To', 'CC' and 'BCC' fields
    /// </summary>
    [Parameter]
    public string[]? PossibleRecipients { get; set; }

    /// <summary>
    /// Address shown in the 'From:' field and used as the sender address
    /// </summary>
    [Parameter]
    public string? EmailFromAddress { get; set; }

    /// <summary>
    /// Name shown in the 'From:' field and used as the sender name
    /// </summary>
    [Parameter]
    public string? EmailFromName { get; set; }

    /// <summary>
    /// User name for the email server
    /// </summary>
    [Parameter]
    public string? EmailServerUsername { get; set; }

    /// <summary>
    /// Password for the email server
    /// </summary>
    [Parameter]
    public string? EmailServerPassword { get; set; }

    /// <summary>
    /// Key used to encrypt the email server password. Must have 32 symbols
    /// </summary>
    [Parameter]
    public string? PasswordEncryptionKey { get; set; }

    /// <summary>
    /// Whether the 'To', 'CC' and 'BCC' fields filter the possible recipients while typing
    /// </summary>
    [Parameter]
    public bool AllowEmailAddressesFiltering { get; set; }

    /// <summary>
    /// It is recommended to validate fields using the Validate() method before querying the rendered inputs.
    /// This method should be called separately (it won't be called in other events of the component)
    /// </summary>
    public Task ValidateForm()
    {
        // Runs the data-annotation check and the address-syntax check. Both are synchronous, so
        // the returned task is already complete.
        _editContext.Validate();
        ValidateAllEmails();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Re-validates To/CC/BCC against the email-address validator and toggles the submit button
    /// disabled state. Empty vs. missing field state is handled by the data-annotations validator;
    /// this only checks the syntactic shape of each entered address.
    /// </summary>
    private void ValidateAllEmails()
    {
        // Reset first, so a corrected address re-enables the button. Null lists count as empty,
        // and empty lists count as valid.
        _hasInvalidEmails = false;

        foreach (string emailAddr in (EmailMessageSpecification.ToAddresses ?? []).Concat(
                     (EmailMessageSpecification.CcAddresses ?? [])).Concat(
                     (EmailMessageSpecification.BccAddresses ?? [])))
        {
            if (!EmailAddressValidator.IsValidEmailAddress(emailAddr))
            {
                _hasInvalidEmails = true;
                // The scan stops at the first invalid address in To, then CC, then BCC order.
                return;
            }
        }
    }

    /// <summary>
    /// Bound to the To/CC/BCC SfMultiSelect ValueChange event — runs ValidateAllEmails on every
    /// keystroke/pill change so the Send button reflects the current state without waiting for submit.
    /// </summary>
    private void OnEmailsChanged(MultiSelectChangeEventArgs<List<string>> args)
    {
        // Re-checks all three lists, not just the one that changed, because a single flag covers
        // To, CC and BCC.
        ValidateAllEmails();
    }

    /// <summary>
    /// Hardcoded instruction text shown above the new-email form
    /// </summary>
    private string InstructionText => "Fill in the fields below to send an email.";

    /// <summary>
    /// Returns the main CSS class combined with the passed suffix
    /// </summary>
    private string GetCssClass(string subCssClass) => _mainCssClass + subCssClass;

    /// <summary>
    /// Gets a formatted 'From:' field
    /// </summary>
    public string EmailFrom
    {
        get
        {
            if (!string.IsNullOrEmpty(EmailFromName))
                return EmailFromName + " <" + EmailFromAddress + ">";
            else if (!string.IsNullOrEmpty(EmailFromAddress))
                return EmailFromAddress;
            else
                return null!;
        }
    }

    /// <summary>
    /// HTML id of 'Template Name' field
    /// </summary>
    internal string TemplateFieldHtmlID => _formUid + "TemplateName";

    /// <summary>
    /// HTML id of 'To:' field
    /// </summary>
    internal string ToAddressesFieldHtmlID => _formUid + "to-addresses";

    /// <summary>
    /// HTML id of 'CC:' field
    /// </summary>
    internal string CCAddressesFieldHtmlID => _formUid + "cc-addresses";

    /// <summary>
    /// HTML id of 'BCC:' field
    /// </summary>
    internal string BCCAddressesFieldHtmlID => _formUid + "bcc-addresses";

    /// <summary>
    /// HTML id of 'Subject:' field
    /// </summary>
    internal string SubjectFieldHtmlID => _formUid + "subject";

    /// <summary>
    /// HTML id of 'Content:' field
    /// </summary>
    internal string EmailContentFieldHtmlID => _formUid + "content";

    [Inject]
    private IErrorLogger ErrorLogger { get; set; } = null!;

    [Inject]
    private IServiceBusPublisherFactory<Saga> ServiceBusPublisherFactory { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    /// <summary>
    /// Whether to show the 'New Email' heading and the instruction text above the form.
    /// </summary>
    [Parameter]
    public bool ShowInstructionsText { get; set; }

    /// <summary>
    /// Whether to show the file size of the attachments
    /// </summary>
    [Parameter]
    public bool ShowFileSizeOfAttachments { get; set; }

    /// <summary>
    /// Event that triggers before sending the email. If the application wants to not send then Cancel can be set to true in
    /// the BeforeEmailQueuedEventArgs class that is passed in.
    /// </summary>
    [Parameter]
    public EventCallback<BeforeEmailQueuedEventArgs> BeforeEmailQueued { get; set; }

    /// <summary>
    /// Converts a string array to a string list (or empty list) so we can bind it in the Syncfusion multselect component
    /// </summary>
    private List<string> PossibleRecipientsForMultiselect => PossibleRecipients.OrEmpty().ToList();

    protected override void OnInitialized()
    {
        if (EmailMessageSpecification is null)
            throw new ArgumentNullException(nameof(EmailMessageSpecification));
        // The context is bound to the specification instance present at first initialisation.
        _editContext = new EditContext(EmailMessageSpecification);

        base.OnInitialized();
    }

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        // Populate the attachment-preview list from the caller-bound list so the first
        // render shows the attachments.
        await base.SetParametersAsync(parameters);

        // A null TenantCode throws, whereas an empty one only shows an error message in
        // OnParametersSet.
        if (TenantCode is null)
            throw new ArgumentException(nameof(TenantCode));
        if (EmailMessageSpecification is null)
            throw new ArgumentNullException(nameof(EmailMessageSpecification));

        // Filled only once per component instance. Later parameter updates do not restore
        // attachments the user removed, and they do not pick up new InitialFileAttachments.
        if (_attachments is null)
            _attachments = EmailMessageSpecification.InitialFileAttachments.OrEmpty().ToList();
    }

    protected override void OnParametersSet()
    {
        // Checked on every parameter update, so the key must be exactly 32 characters for the
        // whole lifetime of the component.
        if (PasswordEncryptionKey.IsNullOrEmpty() || PasswordEncryptionKey!.Length != 32)
            throw new Exception("PasswordEncryptionKey should be specified and have 32 symbols");

        if (string.IsNullOrEmpty(TenantCode))
            _errorMessage = "No TenantCode specified.";

        // Show CC/BCC fields by default if they're non-empty
        if (EmailMessageSpecification.CcAddresses?.Any() == true)
            _isCcVisible = true;

        if (EmailMessageSpecification.BccAddresses?.Any() == true)
            _isBccVisible = true;

        base.OnParametersSet();
    }

    /// <summary>
    /// Submits the form and sends the email
    /// </summary>
    private async Task SubmitNewEmail()
    {
        // Reentrancy guard: ignore clicks while a send is already in flight.
        if (_isSending) return;

        try
        {
            // Checks only data annotations. Address syntax is enforced separately through
            // _hasInvalidEmails, which disables the button.
            bool isValid = _editContext.Validate();

            if (isValid)
            {
                // Set before BeforeEmailQueued runs and never reset, so data-form-is-submitted
                // stays "true" even if the send is cancelled or fails.
                _isEmailSubmitted = true;
                _isSending = true;
                _errorMessage = null;
                // Renders the spinner and disables the button before the first await.
                StateHasChanged();

                // Reuse an in-flight task if one exists. Otherwise fire a fresh publish so a
                // click after a completed send still goes through.
                if (_currentSend is null || _currentSend.IsCompleted)
                {
                    var publishArgs = new BeforeEmailQueuedEventArgs();
                    await BeforeEmailQueued.InvokeAsync(publishArgs);

                    if (publishArgs.Cancel)
                    {
                        // The finally block still runs on cancel, so _isSending is reset and the
                        // button becomes usable again.
                        return;
                    }
                    // BuildSaga runs synchronously here, so its exceptions (for example, an
                    // attachment with null FileBytes) reach the outer catches and are shown as the
                    // raw message.
                    _currentSend = Send(BuildSaga());
                }

                try
                {
                    // Only the wait is bounded by SendTimeLimit (60 seconds by default). When it
                    // expires the publish keeps running, and a later click finds _currentSend
                    // unfinished and waits on it again instead of publishing a second saga.
                    await _currentSend.WaitAsync(SendTimeLimit);
                }
                catch (TimeoutException)
                {
                    // Don't surface a hard failure here — the publish task is still in flight and
                    // may still succeed. The user gets a soft "not sent yet, try again in a minute"
                    // so they don't double-fire.
                    _errorMessage = _notSentYetMessage;
                }
            }
            else
            {
                // Materialise validation messages — the framework picks up
                // the per-field state itself via _editContext.
                _editContext.GetValidationMessages();
            }
        }
        catch (FriendlyException x)
        {
            _errorMessage = x.Message;
            ErrorLogger.AddToErrorLog(x, LogMetaData.None);
        }
        catch (Exception x)
        {
            _errorMessage = x.Message;
            ErrorLogger.AddToErrorLog(x, LogMetaData.None);
        }
        finally
        {
            // Also runs after a timeout or a cancel, so the button is re-enabled while a timed-out
            // publish may still be in flight.
            _isSending = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Builds the one-step saga that sends the email with its attachments.
    /// </summary>
    private Saga BuildSaga()
    {
        // Only attachments still in _attachments are sent. Files removed in the preview stay in
        // InitialFileAttachments but are left out of the saga.
        var attachments = _attachments
            .Select(q => new EmailTaskAttachment
            {
                Attachment                   = Convert.ToBase64String(q.FileBytes!),
                AttachmentContentType        = q.ContentType!,
                AttachmentFileName           = q.FileName!,
                AttachmentRepresentationType = EmailTaskAttachmentRepresentationType.Base64
            })
            .ToArray();

        // Wraps the editor HTML, so "<p>Hi</p>" becomes "<html><p>Hi</p></html>".
        string content = $"<html>{EmailMessageSpecification.Content}</html>";

        // Null stays null. Surrounding spaces are removed before the code is used for both the
        // saga and the task.
        var tenantCode = this.TenantCode?.Trim();

        // Created only when no ID is pending and cleared only after a successful publish, so a
        // retry after a failed publish sends the same saga InstanceID again.
        _sagaInstanceID ??= Guid.NewGuid();

        return new SagaBuilder()
            .CreateSaga(sagaID: "NewEmail", tenantCode: tenantCode)
            .AddSendEmailTask(EmailTaskParameters.Create(
                task: "SendEmail",
                tenantCode: tenantCode,
                notifyActorID: null,
                toAddresses: this.EmailMessageSpecification.ToAddresses?.ToCsv(),
                subject: this.EmailMessageSpecification.Subject,
                content: content,
                templateFriendlyID: EmailMessageSpecification.TemplateFriendlyID,
                ccAddresses: this.EmailMessageSpecification.CcAddresses?.ToCsv(),
                bccAddresses: this.EmailMessageSpecification.BccAddresses?.ToCsv(),
                fromName: this.EmailFromName,
                fromAddress: this.EmailFromAddress,
                userName: this.EmailServerUsername,
                password: this.EmailServerPassword,
                encryptionKey: this.PasswordEncryptionKey,
                attachments: attachments))
            .Build()
            .WithInstanceID(_sagaInstanceID.Value);
    }

    /// <summary>
    /// Publishes the saga to the service bus and raises <see cref="EmailQueued"/> once it has been enqueued.
    /// A failed publish is logged and reported with the soft "not sent yet" message.
    /// </summary>
    private async Task Send(Saga saga)
    {
        EnqueueTaskResponse? result;
        try
        {
            var publisher = ServiceBusPublisherFactory.CreateMessagePublisher(KnownService.Communication, true);

            // TypeNameHandling.All writes .NET type names into the JSON, so the receiver can
            // rebuild the concrete saga and task types.
            result = await publisher.EnqueueMessage(
                saga,
                typeNameHandling: TypeNameHandling.All);
        }
        catch (Exception ex)
        {
            // Show the soft "not sent yet" message instead of the raw exception.
            _errorMessage = _notSentYetMessage;
            ErrorLogger.AddToErrorLog(ex, LogMetaData.None);
            StateHasChanged();
            return;
        }

        // Publish landed — clear the saga UUID so the next Send click builds a fresh
        // saga (the user may be sending a second email with different content / address).
        _sagaInstanceID = null;
        // Send can finish after SubmitNewEmail has already timed out. Clearing here removes a "not
        // sent yet" notice left by that timeout.
        _errorMessage = null;

        try
        {
            // Raised only after a successful publish. If the handler throws, its message is shown,
            // but the email is already queued and the InstanceID already cleared.
            await EmailQueued.InvokeAsync(result);
        }
        catch (Exception x)
        {
            // Surface the EmailQueued handler's own failure.
            _errorMessage = x.Message;
            ErrorLogger.AddToErrorLog(x, LogMetaData.None);
        }

        // Re-renders from Send itself, because a late completion happens after SubmitNewEmail's
        // own StateHasChanged has already run.
        StateHasChanged();
    }
}
