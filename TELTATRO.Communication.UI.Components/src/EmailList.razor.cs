/*
 * Loads every email message through the injected queries when the component initializes and keeps
 * them in EmailItems for the grid. Clicking an edit command on a row stores that row's message in
 * _email and sets IsVisible, and clicking the overlay clears IsVisible again.
 */
using TELTATRO.Communication.Core.Model;
using TELTATRO.Communication.UI.Components.Queries;
using TELTATRO.Common.Logging;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Grids;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TELTATRO.Communication.UI.Components
{
    public partial class EmailList : ComponentBase
    {
        protected SfGrid<EmailMessage> EmailsGrid;
        [Inject]
        protected NavigationManager NavigationManager { get; set; }
        [Inject]
        public IEmailQueries EmailQueries { get; set; }
        [Inject]
        protected IErrorLogger ErrorLogger { get; set; }
        /// <summary>
        /// Stays null unless loading fails, then holds the exception's message.
        /// </summary>
        private string? _errorMessage;
        protected bool IsVisible { get; set; }
        [Parameter]
        public IEnumerable<EmailMessage> EmailItems { get; set; }

        /// <summary>
        /// Starts as an empty message, so it is non-null before any row is edited.
        /// </summary>
        public EmailMessage _email { get; set; } = new();

        public void OnCommandClicked(CommandClickEventArgs<EmailMessage> args)
        {
            // Other command button types fall through and change nothing.
            if (args.CommandColumn.Type == Syncfusion.Blazor.Grids.CommandButtonType.Edit)
            {
                IsVisible = true;
                _email = args.RowData;
            }
        }
        protected void OnOverlayclick(MouseEventArgs arg)
        {
            // Only hides; _email keeps the last edited row until another edit click.
            IsVisible = false;
        }

        protected override async Task OnInitializedAsync()
        {
            // The loaded list replaces any EmailItems passed in as a parameter. A failed load is
            // shown above the grid and logged, so the page around it keeps working.
            try
            {
                EmailItems = await EmailQueries.GetAll();
            }
            catch (Exception ex)
            {
                _errorMessage = ex.Message;
                ErrorLogger.AddToErrorLog(ex);
            }
        }

        /// <summary>
        /// Passes parameters unchanged to the base implementation.
        /// </summary>
        public override Task SetParametersAsync(ParameterView parameters)
        {
            return base.SetParametersAsync(parameters);
        }
    }
}
