using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace REMSView.Pages;

// Modal.razor.cs - Bootstrap 5 modal dialog used by the Index page
// The page passes the header, body and footer content, sets the size and backdrop,
// and shows or hides the dialog through Open() and Close().
public class Modal : ComponentBase
{
    [Parameter] public RenderFragment? Header { get; set; }
    [Parameter] public RenderFragment? Body { get; set; }
    [Parameter] public RenderFragment? Footer { get; set; }

    // Set by the page before Open(): a backdrop behind the dialog, and the Bootstrap size class
    public bool ShowBackdrop { get; set; }
    public string ModalSize { get; set; } = "";

    private bool isOpen;

    public void Open()
    {
        isOpen = true;
        StateHasChanged();
    }

    public void Close()
    {
        isOpen = false;
        StateHasChanged();
    }

    // Renders nothing while closed; open, the dialog is shown and its content rendered anew
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!isOpen)
            return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "modal fade show");
        builder.AddAttribute(2, "style", "display:block");
        builder.AddAttribute(3, "tabindex", "-1");
        builder.AddAttribute(4, "role", "dialog");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "modal-dialog " + ModalSize);
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "modal-content");
        AddSection(builder, 9, "modal-header", Header);
        AddSection(builder, 10, "modal-body", Body);
        AddSection(builder, 11, "modal-footer", Footer);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        if (ShowBackdrop)
            builder.AddMarkupContent(12, "<div class=\"modal-backdrop fade show\"></div>");
    }

    // Renders one part of the dialog with the content the page passed for it
    private static void AddSection(RenderTreeBuilder builder, int sequence, string sectionClass, RenderFragment? content)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", sectionClass);
        builder.AddContent(2, content);
        builder.CloseElement();
        builder.CloseRegion();
    }
}
