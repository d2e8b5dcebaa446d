// Plain stand-in for Syncfusion.Blazor.Grids (not served by any registry here): a plain HTML table.
// Paging, sorting, filtering, selection, resizing and reordering settings are accepted and not acted on.
using System.Collections;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Grids;

public enum CommandButtonType { None, Edit, Delete, Save, Cancel }

public enum FilterType { FilterBar, Excel, Menu, CheckBox }

public enum SelectionType { Single, Multiple }

public class CommandButtonOptions
{
    public string? Content { get; set; }
    public string? IconCss { get; set; }
    public string? CssClass { get; set; }
}

public class CommandClickEventArgs<TValue>
{
    public GridCommandColumn CommandColumn { get; set; } = default!;
    public TValue RowData { get; set; } = default!;
}

/// <summary>What the grid's child components register with.</summary>
public abstract class SfGridBase : ComponentBase
{
    internal readonly List<GridColumn> Columns = [];

    internal void AddColumn(GridColumn column)
    {
        Columns.Add(column);
        Refresh();
    }

    internal void Refresh() => StateHasChanged();
}

public class SfGrid<TValue> : SfGridBase
{
    [Parameter] public string? ID { get; set; }
    [Parameter] public IEnumerable<TValue>? DataSource { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public bool AllowPaging { get; set; }
    [Parameter] public bool AllowSorting { get; set; }
    [Parameter] public bool AllowFiltering { get; set; }
    [Parameter] public bool AllowSelection { get; set; }
    [Parameter] public bool AllowResizing { get; set; }
    [Parameter] public bool AllowReordering { get; set; }
    /// <summary>
    /// Height and RowHeight are not applied to the table here, whereas Syncfusion's grid sizes its
    /// content area and each row from them.
    /// </summary>
    [Parameter] public string? Height { get; set; }
    [Parameter] public double RowHeight { get; set; }

    internal GridEvents<TValue>? Events { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<SfGridBase>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", ChildContent);
        builder.CloseComponent();

        var columns = Columns.Where(c => c.Visible).ToList();
        builder.OpenElement(4, "table");
        builder.AddAttribute(5, "id", ID);
        builder.AddAttribute(6, "class", "e-grid");
        builder.OpenElement(7, "thead");
        builder.OpenElement(8, "tr");
        foreach (var column in columns)
        {
            builder.OpenElement(9, "th");
            builder.AddContent(10, column.HeaderText);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(11, "tbody");
        foreach (var item in DataSource ?? [])
        {
            builder.OpenElement(12, "tr");
            foreach (var column in columns)
            {
                builder.OpenElement(13, "td");
                if (column.Field is not null)
                    builder.AddContent(14, item?.GetType().GetProperty(column.Field)?.GetValue(item)?.ToString());
                foreach (var command in column.Commands)
                {
                    builder.OpenElement(15, "button");
                    builder.AddAttribute(16, "type", "button");
                    builder.AddAttribute(17, "class", $"e-btn {command.ButtonOption?.CssClass} {command.ButtonOption?.IconCss}".Trim());
                    builder.AddAttribute(18, "onclick", EventCallback.Factory.Create(this, () => OnCommandClick(command, item)));
                    builder.AddContent(19, command.ButtonOption?.Content ?? command.Type.ToString());
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Every command button here only raises CommandClicked. In Syncfusion's grid, with editing
    /// enabled, Edit, Delete, Save and Cancel also start, remove, save or cancel a row edit.
    /// </summary>
    private Task OnCommandClick(GridCommandColumn command, TValue item)
        => Events?.CommandClicked.InvokeAsync(new CommandClickEventArgs<TValue> { CommandColumn = command, RowData = item }) ?? Task.CompletedTask;
}

public class GridEvents<TValue> : ComponentBase
{
    [CascadingParameter] private SfGridBase? Grid { get; set; }
    [Parameter] public EventCallback<CommandClickEventArgs<TValue>> CommandClicked { get; set; }

    protected override void OnInitialized()
    {
        if (Grid is SfGrid<TValue> grid)
            grid.Events = this;
    }
}

public class GridColumns : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
}

public class GridColumn : ComponentBase
{
    [CascadingParameter] private SfGridBase? Grid { get; set; }
    [Parameter] public string? Field { get; set; }
    [Parameter] public string? HeaderText { get; set; }
    [Parameter] public bool Visible { get; set; } = true;
    [Parameter] public bool IsPrimaryKey { get; set; }
    /// <summary>
    /// Width is not applied here, whereas Syncfusion's grid sizes the column with it.
    /// </summary>
    [Parameter] public string? Width { get; set; }
    [Parameter] public bool AllowSorting { get; set; }
    [Parameter] public bool AllowSearching { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    internal readonly List<GridCommandColumn> Commands = [];

    protected override void OnInitialized() => Grid?.AddColumn(this);

    internal void AddCommand(GridCommandColumn command)
    {
        Commands.Add(command);
        Grid?.Refresh();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<GridColumn>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", ChildContent);
        builder.CloseComponent();
    }
}

public class GridCommandColumns : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
}

public class GridCommandColumn : ComponentBase
{
    [CascadingParameter] private GridColumn? Column { get; set; }
    [Parameter] public CommandButtonType Type { get; set; }
    [Parameter] public string? Uid { get; set; }
    [Parameter] public CommandButtonOptions? ButtonOption { get; set; }

    protected override void OnInitialized() => Column?.AddCommand(this);
}

public class GridFilterSettings : ComponentBase
{
    [Parameter] public FilterType Type { get; set; }
}

public class GridPageSettings : ComponentBase
{
    [Parameter] public int PageSize { get; set; }
}

public class GridSelectionSettings : ComponentBase
{
    [Parameter] public bool CheckboxOnly { get; set; }
    [Parameter] public bool PersistSelection { get; set; }
    [Parameter] public SelectionType Type { get; set; }
}
