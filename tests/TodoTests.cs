using System.Text.Json;
using Bunit;
using MauiMadness.Data;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using REMSView.Pages;
using Xunit;

namespace REMSView.Tests;

public class TodoTests
{
    [Fact]
    public async Task AddedItemsAreSavedAndLoadedBack()
    {
        string? dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        string folder = Directory.CreateTempSubdirectory().FullName;
        TextWriter console = Console.Out;
        var alerts = new StringWriter();
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(folder, "new"));
        Console.SetOut(alerts);
        try
        {
            MauiProgram.CreateMauiApp().Services.GetRequiredService<Microsoft.Maui.Controls.Application>();
            using var context = new BunitContext();
            var todo = context.Render<Todo>();
            // The whitespace-only title is expected to be dropped: only Milk and Bread reach the
            // saved file.
            foreach (string title in new[] { "Milk", "  ", "Bread" })
            {
                todo.Find("input[placeholder]").Change(title);
                await todo.Find("button:last-of-type").ClickAsync(new MouseEventArgs());
            }
            todo.FindAll("input[type=checkbox]")[0].Change(true);
            // With Milk checked and Bread not, the heading shows the one unfinished item.
            Assert.Equal("Todo (1)", todo.Find("h3").TextContent);

            await todo.FindAll("button")[0].ClickAsync(new MouseEventArgs());

            // The saved file lands under the redirected data folder in a REMSView subfolder.
            string file = Path.Combine(folder, "new", "REMSView", "todo.json");
            var saved = JsonSerializer.Deserialize<List<TodoItem>>(File.ReadAllText(file))!;
            Assert.Equal(new (string?, bool)[] { ("Milk", true), ("Bread", false) }, saved.Select(item => (item.Title, item.IsDone)));
            Assert.Contains($"List Saved: List has been saved to {file}", alerts.ToString());

            var reloaded = context.Render<Todo>();
            // A fresh render starts with no items until the second button loads the saved list.
            Assert.Empty(reloaded.FindAll("input[type=checkbox]"));
            await reloaded.FindAll("button")[1].ClickAsync(new MouseEventArgs());

            // The third, untyped input is the empty box for a new item.
            Assert.Equal(new[] { "Milk", "Bread", "" }, reloaded.FindAll("input:not([type])").Select(input => input.GetAttribute("value") ?? ""));
            Assert.Equal(new[] { true, false }, reloaded.FindAll("input[type=checkbox]").Select(box => box.HasAttribute("checked")));
        }
        finally
        {
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            Directory.Delete(folder, true);
        }
    }
}
