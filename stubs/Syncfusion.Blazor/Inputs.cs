// Plain stand-in for Syncfusion.Blazor.Inputs (not served by any registry here): a plain text input.
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Inputs;

public enum FloatLabelType { Never, Always, Auto }

public class SfTextBox : ComponentBase
{
    [Parameter] public string? Value { get; set; }
    [Parameter] public EventCallback<string> ValueChanged { get; set; }
    [Parameter] public Expression<Func<string>>? ValueExpression { get; set; }
    [Parameter] public string? Placeholder { get; set; }
    [Parameter] public bool Enabled { get; set; } = true;
    [Parameter] public string? Width { get; set; }
    /// <summary>
    /// FloatLabelType is ignored here, so Placeholder stays a plain placeholder, whereas
    /// Syncfusion's text box floats it as a label when set to Auto or Always.
    /// </summary>
    [Parameter] public FloatLabelType FloatLabelType { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddAttribute(1, "type", "text");
        builder.AddAttribute(2, "class", "e-input");
        builder.AddAttribute(3, "placeholder", Placeholder);
        builder.AddAttribute(4, "disabled", !Enabled);
        builder.AddAttribute(5, "style", Width is null ? null : $"width: {Width}");
        builder.AddAttribute(6, "value", Value);
        builder.AddAttribute(7, "onchange", EventCallback.Factory.CreateBinder<string?>(this, OnChange, Value));
        builder.CloseElement();
    }

    private async Task OnChange(string? value)
    {
        Value = value;
        await ValueChanged.InvokeAsync(value!);
    }
}
