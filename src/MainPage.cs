using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Maui.Controls;

namespace REMSView;

/// <summary>
/// The app's only page: a BlazorWebView showing the Main component in the host page.
/// </summary>
public class MainPage : ContentPage
{
    public MainPage()
    {
        Content = new BlazorWebView
        {
            HostPage = "wwwroot/index.html",
            RootComponents = { new RootComponent { Selector = "#app", ComponentType = typeof(Main) } }
        };
    }
}
