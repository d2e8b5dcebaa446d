// Plain stand-in for Syncfusion.Blazor.Buttons (not served by any registry here): plain buttons and
// radio inputs.
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Buttons;

public class SfButton : ComponentBase
{
    [Parameter] public string Type { get; set; } = "button";
    [Parameter] public bool IsPrimary { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Renders a bare button from these three parameters only, whereas Syncfusion's SfButton also
    /// takes an OnClick callback and extra HTML attributes.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", Type);
        builder.AddAttribute(2, "class", IsPrimary ? "e-btn e-primary" : "e-btn");
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}

public class SfRadioButton<TChecked> : ComponentBase
{
    [Parameter] public string? Label { get; set; }
    [Parameter] public string? Name { get; set; }
    [Parameter] public string? Value { get; set; }
    [Parameter] public TChecked? Checked { get; set; }
    [Parameter] public EventCallback<TChecked> CheckedChanged { get; set; }
    [Parameter] public Expression<Func<TChecked>>? CheckedExpression { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "label");
        builder.OpenElement(1, "input");
        builder.AddAttribute(2, "type", "radio");
        builder.AddAttribute(3, "name", Name);
        builder.AddAttribute(4, "value", Value);
        builder.AddAttribute(5, "checked", Equals(Checked?.ToString(), Value));
        builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnChange));
        builder.CloseElement();
        builder.AddContent(7, Label);
        builder.CloseElement();
    }

    private async Task OnChange(ChangeEventArgs args)
    {
        Checked = (TChecked)(object)Value!;
        await CheckedChanged.InvokeAsync(Checked);
    }
}
