/*
 * Shows the suppress list in a Syncfusion grid at /communication/unsubscribed and lets each row be
 * removed. The list is loaded after the first render, and until it arrives the component shows a
 * loading line instead of the grid. A click on the remove command deletes the row by its _id
 * through the suppress list commands and reloads the whole list. Load and removal failures are
 * shown through ErrorMessageBlock and written to the error log.
 */
using System;
using System.Threading.Tasks;
using TELTATRO.Communication.Core.Model;
using TELTATRO.Communication.UI.Components.Commands;
using TELTATRO.Communication.UI.Components.Queries;
using TELTATRO.Common.Logging;
using TELTATRO.UI.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Grids;

namespace TELTATRO.Communication.UI.Components;

[Route("/communication/unsubscribed")]
public class UnsubscribedContacts : ComponentBase
{
    [Inject] private ISuppressListCommands SuppressListCommands { get; set; } = default!;
    [Inject] private ISuppressListQueries SuppressListQueries { get; set; } = default!;
    [Inject] private IErrorLogger ErrorLogger { get; set; } = default!;

    /// <summary>
    /// Null until the first load succeeds; if that load fails it stays null, so the loading line
    /// remains under the error message.
    /// </summary>
    private SuppressList[]? _suppressList;
    private string? _errorMessage;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Loading only on the first render keeps the StateHasChanged calls below from triggering a
        // reload on every later render.
        if (!firstRender)
            return;

        try
        {
            await ReloadRecords();
        }
        catch (Exception ex)
        {
            _errorMessage = ex.Message;
            ErrorLogger.AddToErrorLog(ex);
        }
        finally
        {
            // Re-renders whether or not the load failed, so a caught error message is displayed.
            StateHasChanged();
        }
    }

    /// <summary>
    /// Public so a parent holding a reference can refresh the grid; it replaces the whole array
    /// rather than editing single rows.
    /// </summary>
    public async Task ReloadRecords()
    {
        _suppressList = await SuppressListQueries.GetAll();
        StateHasChanged();
    }

    private async Task CommandClickedHandler(CommandClickEventArgs<SuppressList> args)
    {
        // Matches the Uid given to the command column below; commands with any other Uid are
        // ignored.
        if (args.CommandColumn.Uid == "remove-btn")
        {
            // A failed removal or reload is shown and logged, as in the initial load.
            try
            {
                await SuppressListCommands.RemoveFromSuspendedList(args.RowData._id);
                await ReloadRecords();
            }
            catch (Exception ex)
            {
                // No explicit StateHasChanged is needed here: the callback is created with this
                // component as receiver, so Blazor re-renders it after the handler finishes.
                _errorMessage = ex.Message;
                ErrorLogger.AddToErrorLog(ex);
            }
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ErrorMessageBlock>(0);
        builder.AddComponentParameter(1, "ErrorMessage", _errorMessage);
        builder.CloseComponent();

        if (_suppressList == null)
        {
            builder.AddMarkupContent(2, "<div>Loading...</div>");
            return;
        }

        builder.OpenComponent<SfGrid<SuppressList>>(3);
        builder.AddComponentParameter(4, "DataSource", _suppressList);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<GridEvents<SuppressList>>(6);
            grid.AddComponentParameter(7, "CommandClicked",
                EventCallback.Factory.Create<CommandClickEventArgs<SuppressList>>(this, CommandClickedHandler));
            grid.CloseComponent();

            grid.OpenComponent<GridColumns>(9);
            grid.AddComponentParameter(10, "ChildContent", (RenderFragment)(columns =>
            {
                columns.OpenComponent<GridColumn>(11);
                // Field names must match SuppressList property names for the grid to find the
                // values.
                columns.AddComponentParameter(12, "Field", "_id");
                columns.AddComponentParameter(13, "HeaderText", "_id");
                columns.CloseComponent();

                columns.OpenComponent<GridColumn>(15);
                columns.AddComponentParameter(16, "Field", "Email");
                columns.AddComponentParameter(17, "HeaderText", "Email");
                columns.CloseComponent();

                columns.OpenComponent<GridColumn>(19);
                columns.AddComponentParameter(20, "Field", "MobileNo");
                columns.AddComponentParameter(21, "HeaderText", "MobileNo");
                columns.CloseComponent();

                columns.OpenComponent<GridColumn>(23);
                columns.AddComponentParameter(24, "Field", "ProviderType");
                columns.AddComponentParameter(25, "HeaderText", "ProviderType");
                columns.CloseComponent();

                columns.OpenComponent<GridColumn>(27);
                // Has no Field, so this column shows only the command buttons and no data.
                columns.AddComponentParameter(28, "HeaderText", "Actions");
                columns.AddComponentParameter(29, "Width", "150");
                columns.AddComponentParameter(30, "ChildContent", (RenderFragment)(actions =>
                {
                    actions.OpenComponent<GridCommandColumns>(31);
                    actions.AddComponentParameter(32, "ChildContent", (RenderFragment)(commands =>
                    {
                        commands.OpenComponent<GridCommandColumn>(33);
                        commands.AddComponentParameter(34, "Uid", "remove-btn");
                        commands.AddComponentParameter(35, "Type", CommandButtonType.Delete);
                        commands.AddComponentParameter(36, "ButtonOption",
                            new CommandButtonOptions { IconCss = "e-icons e-delete", CssClass = "e-flat" });
                        commands.CloseComponent();
                    }));
                    actions.CloseComponent();
                }));
                columns.CloseComponent();
            }));
            grid.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
