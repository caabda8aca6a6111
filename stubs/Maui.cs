// Stand-in for .NET MAUI on WinUI (Microsoft.Maui, Microsoft.Maui.Hosting, Microsoft.Maui.Controls):
// only the members that REMSView calls. The window is the console plus the browser that shows the
// BlazorWebView.
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;
using Microsoft.UI.Xaml;

namespace Microsoft.Maui
{
    public abstract class MauiWinUIApplication : Microsoft.UI.Xaml.Application
    {
        protected abstract MauiApp CreateMauiApp();

        /// <summary>
        /// Creates the MAUI app, takes the Application it registered, opens its window and shows
        /// the window's page.
        /// </summary>
        protected override void OnLaunched(LaunchActivatedEventArgs args)
        {
            MauiApp mauiApp = CreateMauiApp();
            var application = mauiApp.Services.GetRequiredService<Microsoft.Maui.Controls.Application>();
            if (application.Windows[0].Page is ContentPage { Content: BlazorWebView webView })
                webView.Show(mauiApp.Services);
        }
    }

    public class MauiWinUIWindow
    {
        public IntPtr WindowHandle { get; }
    }
}

namespace Microsoft.Maui.Hosting
{
    public class MauiApp
    {
        internal MauiApp(IServiceProvider services)
        {
            Services = services;
        }

        public IServiceProvider Services { get; }

        public static MauiAppBuilder CreateBuilder() => new MauiAppBuilder();
    }

    public class MauiAppBuilder
    {
        public IServiceCollection Services { get; } = new ServiceCollection();

        public MauiAppBuilder UseMauiApp<TApp>() where TApp : Microsoft.Maui.Controls.Application
        {
            Services.AddSingleton<Microsoft.Maui.Controls.Application, TApp>();
            return this;
        }

        public MauiApp Build() => new MauiApp(Services.BuildServiceProvider());
    }
}

namespace Microsoft.Maui.Controls
{
    public class Application
    {
        private Page mainPage;

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public IReadOnlyList<Window> Windows { get; private set; } = Array.Empty<Window>();

        /// <summary>
        /// Setting the page opens the app's window for it.
        /// </summary>
        public Page MainPage
        {
            get => mainPage;
            set
            {
                mainPage = value;
                Windows = new[] { new Window(value) };
            }
        }
    }

    public class Window
    {
        public Window(Page page)
        {
            Page = page;
        }

        public Page Page { get; }

        public WindowHandler Handler { get; } = new WindowHandler();
    }

    public class WindowHandler
    {
        public object PlatformView { get; } = new MauiWinUIWindow();
    }

    public class View
    {
    }

    public class Page
    {
        /// <summary>
        /// The alert is written to the console, which stands in for the dialog.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel)
        {
            Console.WriteLine($"{title}: {message}");
            return Task.CompletedTask;
        }
    }

    public class ContentPage : Page
    {
        public View Content { get; set; }
    }
}
