// Plain stand-in for Syncfusion.Blazor.DropDowns (not served by any registry here): the chosen values
// with remove buttons, and a text box offering the matching items.
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.DropDowns;

public class MultiSelectChangeEventArgs<TValue>
{
    public TValue Value { get; set; } = default!;
}

/// <summary>TValue is a list or array of TItem.</summary>
public class SfMultiSelect<TValue, TItem> : ComponentBase, IMultiSelectTemplateOwner<TItem>
{
    [Parameter] public string? ID { get; set; }
    [Parameter] public IEnumerable<TItem>? DataSource { get; set; }
    [Parameter] public TValue? Value { get; set; }
    [Parameter] public EventCallback<TValue> ValueChanged { get; set; }
    [Parameter] public Expression<Func<TValue>>? ValueExpression { get; set; }
    [Parameter] public bool AllowCustomValue { get; set; }
    [Parameter] public bool AllowFiltering { get; set; }
    /// <summary>
    /// EnableChangeOnBlur is not read here, so ValueChanged and ValueChange fire on every add or
    /// remove. With it set, Syncfusion's multiselect waits until the input loses focus.
    /// </summary>
    [Parameter] public bool EnableChangeOnBlur { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public RenderFragment? NoRecordsTemplate { get; set; }

    internal MultiSelectEvents<TValue, TItem>? Events { get; set; }
    public MultiSelectTemplates<TItem>? Templates { get; set; }

    private string _typed = "";

    private List<TItem> Chosen => (Value as IEnumerable<TItem>)?.ToList() ?? [];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<SfMultiSelect<TValue, TItem>>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", ChildContent);
        builder.CloseComponent();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "id", ID);
        builder.AddAttribute(6, "class", "e-multiselect");
        foreach (var value in Chosen)
        {
            builder.OpenElement(7, "span");
            builder.AddAttribute(8, "class", "e-chips");
            builder.AddContent(9, Show(Templates?.ValueTemplate, value));
            builder.OpenElement(10, "button");
            builder.AddAttribute(11, "type", "button");
            builder.AddAttribute(12, "class", "e-chips-close");
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create(this, () => SetChosen(Chosen.Where(v => !Equals(v, value)))));
            builder.AddContent(14, "×");
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(15, "input");
        builder.AddAttribute(16, "type", "text");
        builder.AddAttribute(17, "value", _typed);
        builder.AddAttribute(18, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, args => _typed = args.Value?.ToString() ?? ""));
        builder.AddAttribute(19, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
        builder.CloseElement();

        // The suggestion list appears here only after something is typed, whereas Syncfusion's
        // multiselect also opens its full list when clicked.
        if (_typed.Length > 0)
        {
            var matches = (DataSource ?? [])
                .Where(item => !Chosen.Contains(item) && (item?.ToString() ?? "").Contains(_typed, StringComparison.OrdinalIgnoreCase))
                .ToList();
            builder.OpenElement(20, "ul");
            builder.AddAttribute(21, "class", "e-dropdownbase");
            foreach (var item in matches)
            {
                builder.OpenElement(22, "li");
                builder.AddAttribute(23, "onclick", EventCallback.Factory.Create(this, () => Add(item)));
                builder.AddContent(24, Show(Templates?.ItemTemplate, item));
                builder.CloseElement();
            }
            if (matches.Count == 0)
            {
                builder.OpenElement(25, "li");
                builder.AddAttribute(26, "class", "e-list-nrt");
                builder.AddContent(27, NoRecordsTemplate);
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private static RenderFragment Show(RenderFragment<TItem>? template, TItem item)
        => template?.Invoke(item) ?? (text => text.AddContent(0, item?.ToString()));

    private Task OnKeyDown(KeyboardEventArgs args)
        => args.Key == "Enter" && AllowCustomValue && _typed.Trim().Length > 0 && _typed.Trim() is TItem typed
            ? Add(typed)
            : Task.CompletedTask;

    private Task Add(TItem item)
    {
        _typed = "";
        return SetChosen(Chosen.Append(item));
    }

    private async Task SetChosen(IEnumerable<TItem> items)
    {
        var list = items.ToList();
        var value = (TValue)(typeof(TValue).IsArray ? list.ToArray() : (object)list);
        Value = value;
        await ValueChanged.InvokeAsync(value);
        if (Events is not null)
            await Events.ValueChange.InvokeAsync(new MultiSelectChangeEventArgs<TValue> { Value = value });
    }
}

public class MultiSelectEvents<TValue, TItem> : ComponentBase
{
    [CascadingParameter] private SfMultiSelect<TValue, TItem>? MultiSelect { get; set; }
    [Parameter] public EventCallback<MultiSelectChangeEventArgs<TValue>> ValueChange { get; set; }

    protected override void OnInitialized()
    {
        if (MultiSelect is not null)
            MultiSelect.Events = this;
    }
}

public class MultiSelectTemplates<TItem> : ComponentBase
{
    [CascadingParameter] private IMultiSelectTemplateOwner<TItem>? Owner { get; set; }
    [Parameter] public RenderFragment<TItem>? ItemTemplate { get; set; }
    [Parameter] public RenderFragment<TItem>? ValueTemplate { get; set; }

    protected override void OnInitialized()
    {
        if (Owner is not null)
            Owner.Templates = this;
    }
}

/// <summary>The multiselect as its templates see it, without its value type.</summary>
public interface IMultiSelectTemplateOwner<TItem>
{
    MultiSelectTemplates<TItem>? Templates { get; set; }
}
