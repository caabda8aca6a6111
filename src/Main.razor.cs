using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;

namespace REMSView;

// Main.razor.cs - Root component of the BlazorWebView
// The router finds the page for the current address among this assembly's [Route] components.
public class Main : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Router>(0);
        builder.AddAttribute(1, "AppAssembly", typeof(Main).Assembly);
        builder.AddAttribute(2, "Found", (RenderFragment<RouteData>)(routeData => found =>
        {
            found.OpenComponent<RouteView>(0);
            found.AddAttribute(1, "RouteData", routeData);
            found.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
