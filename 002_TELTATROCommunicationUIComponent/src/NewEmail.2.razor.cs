using TELTATRO.Common;
using TELTATRO.Common.Logging;
using TELTATRO.Common.OtherExtensions;
using TELTATRO.Communication.Core.Extensions;
using TELTATRO.Communication.Core.Validators;
using TELTATRO.Communication.UI.Components.Exceptions;
using TELTATRO.Communication.UI.Components.Extensions;
using TELTATRO.Communication.UI.Components.Model;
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

public partial class NewEmail : ComponentBase
{
    #region Parameters

    [Parameter, EditorRequired]
    public EmailMessageSpecification? EmailMessageSpecification { get; set; }

    [Parameter, EditorRequired]
    public string? TenantCode { get; set; }

    [Parameter]
    public bool ShowTemplateNameInput { get; set; }

    [Parameter] public RenderFragment? AboveForm { get; set; } = default!;

    [Parameter]
    public EventCallback<EnqueueTaskResponse> EmailQueued { get; set; }

    [Parameter] public string[]? PossibleRecipients { get; set; }

    [Parameter]
    public bool ShowInstructionsText { get; set; }

    [Parameter]
    public bool ShowFileSizeOfAttachments { get; set; }

    [Parameter] public TimeSpan SendTimeLimit { get; set; } = TimeSpan.FromSeconds(60);

    [Parameter] public EventCallback<BeforeEmailQueuedEventArgs> BeforeEmailQueued { get; set; }

    [Parameter] public string? EmailFromAddress { get; set; }

    [Parameter] public string? EmailFromName { get; set; }

    [Parameter] public string? EmailServerUsername { get; set; }

    [Parameter] public string? EmailServerPassword { get; set; }

    [Parameter] public string? PasswordEncryptionKey { get; set; }

    [Parameter] public bool AllowEmailAddressesFiltering { get; set; }

    #endregion
    
    #region Private fields
    private bool _hasInvalidEmails;
    private const string _notSentYetMessage = "Not sent yet — please try again in a minute.";
    private bool _isSending;
    private Task? _currentSend;
    private Guid? _sagaInstanceID;
    private string? _errorMessage;
    private const string _mainCssClass = "compose-email-form";
    private bool _isCcVisible;
    private bool _isBccVisible;
    private List<FileAttachment>? _attachments;
    private EditContext? _editContext;
    private const string _noRecordsHintText = "Type an email and press Enter";
    private bool _isEmailSubmitted;


    private void ValidateAllEmails()
    {
        // Reset first, then stop at the first invalid address found across To, CC and BCC. Null
        // lists count as empty.
        _hasInvalidEmails = false;
        foreach (var email in (EmailMessageSpecification!.ToAddresses ?? [])
                     .Concat(EmailMessageSpecification!.CcAddresses ?? [])
                     .Concat(EmailMessageSpecification!.BccAddresses ?? []))
        {
            if (!EmailAddressValidator.IsValidEmailAddress(email))
            {
                _hasInvalidEmails = true;
                return;
            }
        }
    }

    private void OnEmailsChanged(MultiSelectChangeEventArgs<List<string?>> args)
    {
        ValidateAllEmails();
    }

    private string InstructionText => "Fill in the fields below to send an email.";

    private string GetCssClass(string subCssClass)
    {
        return _mainCssClass + subCssClass;
    }

    private const bool _richTextEditorShouldInsertImagesAsBase64 = true;

    /// <summary>
    /// A null list of recipients yields an empty data source rather than null.
    /// </summary>
    private List<string?> PossibleRecipientsForMultiselect => PossibleRecipients.OrEmpty().ToList();

    /// <summary>
    /// Message's "from" email address
    /// </summary>
    public string? EmailFrom
    {
        get
        {
            if (!string.IsNullOrEmpty(EmailFromName))
            {
                return $"{EmailFromName} <{EmailFromAddress}>";
            }

            if (!string.IsNullOrEmpty(EmailFromAddress))
            {
                return EmailFromAddress;
            }

            return null;
        }
    }

    #endregion

    /// <summary>
    /// A per-instance prefix keeps the element IDs unique when several forms are on one page.
    /// </summary>
    private readonly string _formUid = Guid.NewGuid().ToString().Replace("-", "");

    internal string TemplateFieldHtmlID => _formUid + "TemplateName";
    internal string ToAddressesFieldHtmlID => _formUid + "to-addresses";
    internal string CCAddressesFieldHtmlID => _formUid + "cc-addresses";
    internal string BCCAddressesFieldHtmlID => _formUid + "bcc-addresses";
    internal string SubjectFieldHtmlID => _formUid + "subject";
    internal string EmailContentFieldHtmlID => _formUid + "content";

    #region Events

    protected override void OnInitialized()
    {
        if (EmailMessageSpecification == null)
        {
            throw new ArgumentNullException(nameof(EmailMessageSpecification));
        }

        _editContext = new EditContext(EmailMessageSpecification);

        base.OnInitialized();
    }

    public override Task SetParametersAsync(ParameterView parameters)
    {
        base.SetParametersAsync(parameters);

        if (TenantCode == null)
        {
            throw new ArgumentException(nameof(TenantCode));
        }

        if (EmailMessageSpecification == null)
        {
            throw new ArgumentNullException(nameof(EmailMessageSpecification));
        }

        // Attachments are copied only once, so files the user removed are not restored when the
        // parent re-renders and parameters are set again.
        if (_attachments == null)
        {
            _attachments = EmailMessageSpecification.InitialFileAttachments.OrEmpty().ToList();
        }

        return Task.CompletedTask;
    }
    protected override void OnParametersSet()
    {
        // The key must be exactly 32 characters. This check runs on every parameter set, not only
        // the first.
        if (PasswordEncryptionKey.IsNullOrEmpty() || PasswordEncryptionKey!.Length != 32)
        {
            throw new Exception("PasswordEncryptionKey should be specified and have 32 symbols");
        }

        if (string.IsNullOrEmpty(TenantCode))
        {
            _errorMessage = "No TenantCode specified.";
        }

        // CC and BCC are revealed when they have addresses. Nothing here hides them again.
        if (EmailMessageSpecification.CcAddresses?.Any() == true)
        {
            _isCcVisible = true;
        }

        if (EmailMessageSpecification.BccAddresses?.Any() == true)
        {
            _isBccVisible = true;
        }

        base.OnParametersSet();
    }

    #endregion

    #region Public methods

    public Task ValidateForm()
    {
        _editContext!.Validate();
        ValidateAllEmails();

        return Task.CompletedTask;
    }

    #endregion

    #region Private methods

    private async Task SubmitNewEmail()
    {
        // This guards against re-entry while a submit is in progress. The button is also disabled
        // while _isSending is true.
        if (_isSending) return;
        try
        {
            if (_editContext!.Validate())
            {
                _isEmailSubmitted = true;
                _isSending = true;
                _errorMessage = null;
                StateHasChanged();

                var pending = _currentSend;
                // A send still running from an earlier click is not restarted. This click only
                // waits on it again, so the bus never gets two concurrent publishes from this
                // form.
                if (pending is null or { IsCompleted: true })
                {
                    var args = new BeforeEmailQueuedEventArgs();
                    await BeforeEmailQueued.InvokeAsync(args);
                    // On cancel nothing is queued, and the finally block still resets _isSending.
                    if (args.Cancel)
                    {
                        return;
                    }

                    // This is stored before awaiting so that a timeout below leaves the task
                    // running in the background. Send then reports its own outcome through
                    // StateHasChanged.
                    _currentSend = Send(BuildSaga());
                }

                try
                {
                    // Give the bus a bounded time to accept/publish before showing "not sent".
                    await _currentSend.WaitAsync(SendTimeLimit);
                }
                catch (TimeoutException)
                {
                    _errorMessage = _notSentYetMessage;
                }

                return;
            }

            // This is reached only when validation fails. The messages appear through the
            // ValidationMessage components.
            _editContext.GetValidationMessages();
        }
        catch (FriendlyException ex)
        {
            _errorMessage = ex.Message;
            ErrorLogger.AddToErrorLog(ex, LogMetaData.None);
        }
        catch (Exception ex)
        {
            _errorMessage = ex.Message;
            ErrorLogger.AddToErrorLog(ex, LogMetaData.None);
        }
        finally
        {
            _isSending = false;
            StateHasChanged();
        }
    }

    private Saga BuildSaga()
    {
        // Each file's bytes are sent inline as Base64, so the message grows by about a third: a 3
        // KB file becomes 4 KB of text.
        var attachments = _attachments!.Select(q => new EmailTaskAttachment()
        {
            Attachment = Convert.ToBase64String(q.FileBytes),
            AttachmentContentType = q.ContentType,
            AttachmentFileName = q.FileName,
            AttachmentRepresentationType = EmailTaskAttachmentRepresentationType.Base64,
        }).ToArray();

        var attachmentsParam = attachments;

        // The editor content is an HTML fragment, so it is wrapped to form a whole document.
        var body = $"<html>{EmailMessageSpecification!.Content}</html>";
        string? tenantCode = TenantCode?.Trim();
        // The instance ID is kept across retries and cleared only after a successful enqueue, so
        // resending after a timeout or a publish failure reuses the same ID instead of creating a
        // second saga.
        _sagaInstanceID ??= Guid.NewGuid();
        return new SagaBuilder()
            .CreateSaga("NewEmail", tenantCode)!
            .AddSendEmailTask(
                EmailTaskParameters.Create(
                    "SendEmail",
                    tenantCode!,
                    null,
                    EmailMessageSpecification!.ToAddresses?.ToCsv(),
                    EmailMessageSpecification!.Subject!,
                    body,
                    EmailMessageSpecification.TemplateFriendlyID,
                    EmailMessageSpecification.CcAddresses?.ToCsv(),
                    EmailMessageSpecification.BccAddresses?.ToCsv(),
                    EmailFromName,
                    EmailFromAddress,
                    EmailServerUsername,
                    EmailServerPassword,
                    PasswordEncryptionKey,
                    attachmentsParam))
            .Build()
            .WithInstanceID(_sagaInstanceID!.Value);
    }

    private async Task Send(Saga saga)
    {
        EnqueueTaskResponse response;
        try
        {
            var publisher = ServiceBusPublisherFactory.CreateMessagePublisher(
                KnownService.CommunicationService,
                canThrowException: true);
            response = await publisher.EnqueueMessage(saga, TypeNameHandling.All);
        }
        catch (Exception ex)
        {
            // The publish failure is swallowed here, so _currentSend always completes without
            // faulting. The timeout catch above and this catch both show the same "not sent yet"
            // text.
            _errorMessage = _notSentYetMessage;
            ErrorLogger.AddToErrorLog(ex, LogMetaData.None);
            StateHasChanged();

            return;
        }

        // Clearing the ID makes the next email from this form start a new saga rather than reuse
        // the one just queued.
        _sagaInstanceID = null;
        _errorMessage = null;

        try
        {
            // Errors from the caller's callback are shown and logged separately, because the email
            // is already queued by this point.
            await EmailQueued.InvokeAsync(response);
        }
        catch (Exception ex)
        {
            _errorMessage = ex.Message;
            ErrorLogger.AddToErrorLog(ex, LogMetaData.None);
        }

        StateHasChanged();
    }

    #endregion

    [Inject]
    private IErrorLogger? ErrorLogger { get; set; }

    [Inject]
    private IServiceBusPublisherFactory<Saga>? ServiceBusPublisherFactory { get; set; }

    [Inject]
    private NavigationManager? NavigationManager { get; set; }
}
