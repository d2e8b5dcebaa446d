// Plain stand-in for Syncfusion.Blazor.Popups (not served by any registry here): a dialog shown as
// plain HTML while Visible.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.Popups;

public class SfDialog : ComponentBase
{
    [Parameter] public string? Width { get; set; }
    [Parameter] public string? Header { get; set; }
    [Parameter] public bool IsModal { get; set; }
    [Parameter] public bool CloseOnEscape { get; set; } = true;
    [Parameter] public bool Visible { get; set; } = true;
    [Parameter] public EventCallback<bool> VisibleChanged { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    internal DialogEvents? Events { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!Visible)
            return;

        if (IsModal)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "e-dlg-overlay");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, args => Events?.OnOverlayClick.InvokeAsync(args) ?? Task.CompletedTask));
            builder.CloseElement();
        }

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "e-dialog");
        builder.AddAttribute(5, "role", "dialog");
        builder.AddAttribute(6, "tabindex", "0");
        builder.AddAttribute(7, "style", Width is null ? null : $"width: {Width}");
        builder.AddAttribute(8, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "e-dlg-header");
        builder.AddContent(11, Header);
        builder.CloseElement();
        builder.OpenComponent<CascadingValue<SfDialog>>(12);
        builder.AddComponentParameter(13, "Value", this);
        builder.AddComponentParameter(14, "IsFixed", true);
        builder.AddComponentParameter(15, "ChildContent", ChildContent);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private async Task OnKeyDown(KeyboardEventArgs args)
    {
        if (CloseOnEscape && args.Key == "Escape")
        {
            Visible = false;
            await VisibleChanged.InvokeAsync(false);
        }
    }
}

public class DialogEvents : ComponentBase
{
    [CascadingParameter] private SfDialog? Dialog { get; set; }
    [Parameter] public EventCallback<MouseEventArgs> OnOverlayClick { get; set; }

    protected override void OnInitialized()
    {
        if (Dialog is not null)
            Dialog.Events = this;
    }
}

public class DialogTemplates : ComponentBase
{
    /// <summary>
    /// Only Content is rendered here, whereas Syncfusion's DialogTemplates also takes Header and
    /// FooterTemplate.
    /// </summary>
    [Parameter] public RenderFragment? Content { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "e-dlg-content");
        builder.AddContent(2, Content);
        builder.CloseElement();
    }
}
