// Stand-in for TELTATRO.UI.Components' ErrorMessageBlock (not served by any registry here).
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace TELTATRO.UI.Components;

/// <summary>Shows ErrorMessage in an alert when it has one, and nothing otherwise.</summary>
public class ErrorMessageBlock : ComponentBase
{
    [Parameter] public string? ErrorMessage { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (string.IsNullOrWhiteSpace(ErrorMessage))
            return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "alert alert-danger");
        builder.AddAttribute(2, "role", "alert");
        builder.AddContent(3, ErrorMessage);
        builder.CloseElement();
    }
}
