using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace REMSView;

public static class MauiProgram
{
    /// <summary>
    /// Builds the MAUI app with its Application and the BlazorWebView services.
    /// </summary>
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();
        builder.Services.AddMauiBlazorWebView();
        return builder.Build();
    }
}
