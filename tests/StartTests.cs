/*
 * Launches the built app as a separate dotnet process on a free loopback port and waits until its
 * console output names that URL. It then checks that the host page and the Blazor web view script
 * are served, and finally kills the process tree.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace REMSView.Tests;

public class StartTests
{
    [Fact]
    public async Task StartServesHostPageAndBlazorScript()
    {
        // Binding to port 0 lets the OS pick a free port; stopping the listener frees it for the
        // app.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        string url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
        listener.Stop();

        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "REMSView.dll"))
        {
            RedirectStandardOutput = true,
            RedirectStandardInput = true,
        };
        start.Environment["ASPNETCORE_URLS"] = url;
        using Process app = Process.Start(start)!;
        try
        {
            string? line;
            // Each read gives up after 60 seconds with a TimeoutException; a null line means
            // output ended before the URL appeared.
            while ((line = await app.StandardOutput.ReadLineAsync().WaitAsync(TimeSpan.FromSeconds(60))) != null && !line.Contains(url)) { }
            Assert.NotNull(line);

            using var client = new HttpClient();
            string page = await client.GetStringAsync(url + "/");
            Assert.Contains("id=\"app\"", page);
            Assert.Contains("_framework/blazor.webview.js", page);
            var script = await client.GetAsync(url + "/_framework/blazor.webview.js");
            Assert.Equal(HttpStatusCode.OK, script.StatusCode);
        }
        finally
        {
            app.Kill(true);
        }
    }
}
