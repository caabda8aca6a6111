// Stand-in for MAUI's BlazorWebView (Microsoft.AspNetCore.Components.WebView.Maui). The real
// WebViewManager renders the root components; the web view is a browser. A Kestrel server on
// loopback (ASPNETCORE_URLS, default http://127.0.0.1:5000) answers page requests through the
// manager, and a WebSocket carries the messages that a web view passes between the page and .NET.
using System.Net.WebSockets;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class BlazorWebViewServiceCollectionExtensions
    {
        public static IServiceCollection AddMauiBlazorWebView(this IServiceCollection services) => services.AddBlazorWebView();
    }
}

namespace Microsoft.AspNetCore.Components.WebView.Maui
{
    public class RootComponent
    {
        public string Selector { get; set; }

        public Type ComponentType { get; set; }
    }

    public class BlazorWebView : View
    {
        public string HostPage { get; set; }

        public IList<RootComponent> RootComponents { get; } = new List<RootComponent>();

        /// <summary>
        /// Starts the server for the browser that shows this view, with the root components added.
        /// </summary>
        internal void Show(IServiceProvider services)
        {
            string url = (Environment.GetEnvironmentVariable("ASPNETCORE_URLS") ?? "http://127.0.0.1:5000").Split(';')[0];
            string hostPage = Path.Combine(AppContext.BaseDirectory, HostPage);
            string contentRoot = Path.GetDirectoryName(hostPage);
            var manager = new BrowserWebViewManager(services, new Uri(url.TrimEnd('/') + "/"),
                Directory.Exists(contentRoot) ? new PhysicalFileProvider(contentRoot) : new NullFileProvider(),
                Path.GetFileName(hostPage));
            foreach (RootComponent root in RootComponents)
                _ = manager.AddRootComponentAsync(root.ComponentType, root.Selector, ParameterView.Empty);

            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.WebHost.UseUrls(url);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            WebApplication server = builder.Build();
            server.UseWebSockets();
            server.Run(manager.HandleAsync);
            server.Start();
            manager.Navigate("/");
        }
    }

    internal class BrowserWebViewManager : WebViewManager
    {
        /// <summary>
        /// Put into the host page: the web view's message API, over a WebSocket to this server.
        /// </summary>
        private const string BridgeScript = """
            <script>
            (() => {
                const socket = new WebSocket(`ws://${location.host}/`);
                const waiting = [];
                let receive = () => {};
                socket.onopen = () => waiting.splice(0).forEach(message => socket.send(message));
                socket.onmessage = event => receive(event.data);
                window.external = {
                    sendMessage: message => socket.readyState === WebSocket.OPEN ? socket.send(message) : waiting.push(message),
                    receiveMessage: callback => receive = callback
                };
            })();
            </script>
            """;

        private readonly Uri appBaseUri;
        private readonly object sendLock = new object();
        private WebSocket page;

        public BrowserWebViewManager(IServiceProvider services, Uri appBaseUri, IFileProvider fileProvider, string hostPageRelativePath)
            : base(services, Dispatcher.CreateDefault(), appBaseUri, fileProvider, new JSComponentConfigurationStore(), hostPageRelativePath)
        {
            this.appBaseUri = appBaseUri;
        }

        internal async Task HandleAsync(HttpContext context)
        {
            if (context.WebSockets.IsWebSocketRequest)
            {
                await RelayAsync(await context.WebSockets.AcceptWebSocketAsync());
                return;
            }

            // Paths without an extension are the app's routes, answered with the host page.
            string path = context.Request.Path.Value.TrimStart('/');
            TryGetResponseContent(new Uri(appBaseUri, path).AbsoluteUri, !Path.HasExtension(path),
                out int statusCode, out _, out Stream content, out IDictionary<string, string> headers);
            context.Response.StatusCode = statusCode;
            foreach (KeyValuePair<string, string> header in headers)
                context.Response.Headers[header.Key] = header.Value;
            using (content)
            {
                if (context.Response.ContentType == "text/html")
                    await context.Response.WriteAsync(new StreamReader(content).ReadToEnd().Replace("</head>", BridgeScript + "</head>"));
                else
                    await content.CopyToAsync(context.Response.Body);
            }
        }

        /// <summary>
        /// The latest page to connect is the one attached; its messages go to the manager until it
        /// closes or goes away (a reload or a closed tab drops the connection).
        /// </summary>
        private async Task RelayAsync(WebSocket socket)
        {
            page = socket;
            var buffer = new byte[16384];
            var message = new MemoryStream();
            try
            {
                WebSocketReceiveResult result;
                while ((result = await socket.ReceiveAsync(buffer, CancellationToken.None)).MessageType != WebSocketMessageType.Close)
                {
                    message.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        MessageReceived(appBaseUri, Encoding.UTF8.GetString(message.ToArray()));
                        message.SetLength(0);
                    }
                }
            }
            catch (WebSocketException)
            {
            }
        }

        protected override void SendMessage(string message)
        {
            lock (sendLock)
            {
                if (page?.State == WebSocketState.Open)
                    page.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
            }
        }

        protected override void NavigateCore(Uri absoluteUri)
        {
            Console.WriteLine($"Open {absoluteUri} in a browser.");
        }
    }
}
