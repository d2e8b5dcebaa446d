// Plain stand-in for Syncfusion.Blazor.RichTextEditor (not served by any registry here): a textarea
// holding the HTML as text.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.RichTextEditor;

public enum SaveFormat { Blob, Base64 }

public class SfRichTextEditor : ComponentBase
{
    [Parameter] public string? ID { get; set; }
    [Parameter] public string? Value { get; set; }
    [Parameter] public EventCallback<string> ValueChanged { get; set; }
    [Parameter] public bool Readonly { get; set; }
    [Parameter] public bool ShowCharCount { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "e-richtexteditor");
        builder.AddContent(2, ChildContent);
        builder.OpenElement(3, "textarea");
        builder.AddAttribute(4, "id", ID);
        builder.AddAttribute(5, "readonly", Readonly);
        builder.AddAttribute(6, "value", Value);
        builder.AddAttribute(7, "onchange", EventCallback.Factory.CreateBinder<string?>(this, OnChange, Value));
        builder.CloseElement();
        if (ShowCharCount)
        {
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "e-rte-character-count");
            // This counts the raw HTML, tags included, whereas Syncfusion's counter counts only
            // the editor's text.
            builder.AddContent(10, (Value ?? "").Length);
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private async Task OnChange(string? value)
    {
        Value = value;
        await ValueChanged.InvokeAsync(value!);
    }
}

public class RichTextEditorImageSettings : ComponentBase
{
    /// <summary>
    /// SaveFormat is ignored here, whereas Syncfusion uses it to save inserted images as blob URLs
    /// or as Base64 data.
    /// </summary>
    [Parameter] public SaveFormat SaveFormat { get; set; }
}
