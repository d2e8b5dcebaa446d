/*
 * A Blazor component that gathers the parameters for building a document and emailing it. On
 * submit, it wraps them in a saga and queues the saga on the Communication service bus.
 * OnInitialized supplies any missing parameter objects, and SetParametersAsync rejects a null
 * parameter or an ID left at its default. SubmitNewEmail hides the form on success or shows the
 * exception message on failure. ShowEmailForm reopens the form, and the shared isFormVisible flag
 * drives the instruction text.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TELTATRO.Common.Logging;
using TELTATRO.Communication.Contracts.Parts;
using TELTATRO.Communication.UI.Components.Exceptions;
using TELTATRO.Communication.UI.Components.Queries;
using TELTATRO.Messaging.Core.ServiceBus;
using TELTATRO.Messaging.Core.ServiceBus.Configuration;
using TELTATRO.Messaging.Core.Workflow;
using TELTATRO.Messaging.Core.Workflow.Parameters;
using DocumentBuilder.Contracts;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Newtonsoft.Json;

namespace TELTATRO.Communication.UI.Components
{
    public partial class NewBuildAndSendEmail : ComponentBase
    {
        [Inject] protected NavigationManager NavigationManager { get; set; }
        [Inject] public IEmailQueries EmailQueries { get; set; }
        [Inject] public IServiceBusPublisherFactory<Saga> ServiceBusPublisherFactory { get; set; }  
        [Inject] public IErrorLogger ErrorLogger { get; set; }
        [Parameter]
        public BuildDocumentAndSendEmailTaskParameters BuildAndSendEmail { get; set; }
        protected string errorMessage;
        /// <summary>
        /// A null, empty or whitespace message gives no class, so the alert styling appears only
        /// while an error is set.
        /// </summary>
        protected string errorMessageCSS => string.IsNullOrWhiteSpace(errorMessage) ? "" : "alert alert-danger";
        protected string instructionText => isFormVisible == false ? "Email has been sent successfully. Send a new one?" : "Fill in the fields below to send an email.";
        protected bool isFormVisible = true;


        protected override void OnInitialized()
        {
            // Each ??= replaces only null values, so objects supplied by the parent are kept.
            BuildAndSendEmail ??= new BuildDocumentAndSendEmailTaskParameters();
            BuildAndSendEmail.DocumentParametersSource ??= new DocumentParametersSource(true);
            BuildAndSendEmail.EmailParametersSource ??= new EmailParametersSource();
            base.OnInitialized();
        }

        public override Task SetParametersAsync(ParameterView parameters)
        {
            // The base call assigns the incoming parameters to the properties, so the checks below
            // see the new values.
            base.SetParametersAsync(parameters);

            if(BuildAndSendEmail == null)
            {
                throw new ArgumentNullException("BuildAndSendEmail", "Need at least a TenantCode");
            }

            // An ID equal to its type's default counts as missing.
            if(BuildAndSendEmail.ID == default)
            {
                throw new ArgumentNullException("ID");
            }

            return Task.CompletedTask;
        }


        protected async Task SubmitNewEmail()
        {
            try
            {
                // Trimming uses ?., so a null tenant code is passed on as null.
                var saga = new SagaBuilder().CreateSaga("BuildDocumentAndSendEmail", BuildAndSendEmail.TenantCode?.Trim()).AddBuildDocumentAndSendEmailTask(BuildAndSendEmail).Build();

                IMessagePublisher publisher = ServiceBusPublisherFactory.CreateMessagePublisher(KnownService.Communication, true);
                await publisher.EnqueueMessage(saga, TypeNameHandling.All);
                // These run only after the enqueue succeeds, so if it throws, the form stays open.
                isFormVisible = false;
                errorMessage = null;
            }
            catch (FriendlyException e)
            {
                // The exception text is shown to the user as well as logged.
                errorMessage = e.Message;
                ErrorLogger.AddToErrorLog(e);
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                ErrorLogger.AddToErrorLog(e);
            }
        }

        protected void ShowEmailForm(Microsoft.AspNetCore.Components.Web.MouseEventArgs args)
        {
            // Nothing is cleared here, so the previous parameter values remain for the next email.
            isFormVisible = true;
        }
    }
}
