/*
 * Blazor code for a form that sends an SMS. It checks the bound BuildAndSendSMS parameter and
 * fills in any missing parameter sources. On submit it wraps the model in a saga and queues it
 * through a service bus publisher. The isFormVisible flag switches the view between the form and a
 * success prompt, and failures are shown through errorMessage.
 */
using TELTATRO.Common.Logging;
using TELTATRO.Communication.Contracts;
using TELTATRO.Communication.UI.Components.Exceptions;
using TELTATRO.Data.Core;
using TELTATRO.Messaging.Core.ServiceBus;
using TELTATRO.Messaging.Core.Workflow;
using TELTATRO.Messaging.Core.Workflow.BuilderExtensions;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace TELTATRO.Communication.UI.Components;

public partial class NewBuildAndSendSMS
{
    [Inject]
    public IServiceBusPublisherFactory<Saga>? ServiceBusPublisherFactory { get; set; }

    [Inject]
    public IErrorLogger? ErrorLogger { get; set; }

    [Parameter]
    public BuildAndSendSMS? BuildAndSendSMS { get; set; }

    protected string? errorMessage;

    /// <summary>
    /// Gives alert styling only when there is an error message to show, and an empty class
    /// otherwise.
    /// </summary>
    protected string? errorMessageCSS
    {
        get
        {
            if (!string.IsNullOrWhiteSpace(errorMessage))
                return "alert alert-danger";

            return "";
        }
    }

    protected string? instructionText
    {
        get
        {
            if (!isFormVisible)
            {
                return "SMS has been sent successfully. Send a new one?";
            }
            else
            {
                return "Fill in the fields below to send an SMS.";
            }
        }
    }

    protected override void OnInitialized()
    {
        // Runs after SetParametersAsync has rejected a null model, so it only creates the
        // parameter sources that are null.
        ResetForm();
        base.OnInitialized();
    }    

    public override Task SetParametersAsync(ParameterView parameters)
    {
        base.SetParametersAsync(parameters);

        #region Validation
        // The base call assigns the parameters first, so these checks see the incoming model; a
        // missing model or a default ID throws.
        if (BuildAndSendSMS is null)
            throw new ArgumentNullException(nameof(BuildAndSendSMS),"Need at least a TenantCode");

        if (BuildAndSendSMS.ID == default)
            throw new ArgumentNullException("ID");
        #endregion

        return Task.CompletedTask;
    }

    protected async Task SubmitNewSMS()
    {
        try
        {
            // The saga carries the trimmed tenant code and one task built from the current model.
            var saga = new SagaBuilder()
                .CreateSaga("BuildDocumentAndSendSMS",BuildAndSendSMS.TenantCode?.Trim())
                .AddBuildDocumentAndSendSMSTask(BuildAndSendSMS)
                .Build();

            await ServiceBusPublisherFactory
                .CreateMessagePublisher(Messaging.Core.ServiceBus.Configuration.KnownService.LegacyService,true)
                .EnqueueMessage(saga);

            // Hiding the form makes instructionText show the success prompt.
            isFormVisible = false;
            errorMessage = null;
        }
        catch (FriendlyException fe)
        {
            // Both handlers show the exception message to the user and log the exception.
            errorMessage = fe.Message;

            ((IEventLogger)ErrorLogger).AddToErrorLog(fe, null);
        }
        catch(Exception e)
        {
            errorMessage = e.Message;

            ((IEventLogger)ErrorLogger).AddToErrorLog(e, null);
        }
    }

    protected void ShowSMSForm(MouseEventArgs args)
    {
        isFormVisible = true;
        // ResetForm keeps the existing model, so values from the last send stay in the form.
        ResetForm();
    }

    private void ResetForm()
    {
        BuildAndSendSMS ??= new BuildAndSendSMS();
        BuildAndSendSMS.DocumentParametersSource ??= new(true);
        BuildAndSendSMS.SMSParametersSource ??= new();
    }
}
