using System.Linq;
using System.Text.Json;
using MauiMadness.Data;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using Application = Microsoft.Maui.Controls.Application;

namespace REMSView.Pages;

[Route("/todo")]
public class Todo : ComponentBase
{
    /// <summary>
    /// The single list that rendering, bindings, AddTodo, Save and Load all read and change.
    /// </summary>
    List<TodoItem> todos = new List<TodoItem>();
    string newTodo;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h3");
        builder.AddContent(1, "Todo (");
        builder.AddContent(2, todos.Count(todo => !todo.IsDone));
        builder.AddContent(3, ")");
        builder.CloseElement();
        builder.AddMarkupContent(4, "\r\n\r\n");

        builder.OpenElement(5, "button");
        builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
        builder.AddContent(7, "Save");
        builder.CloseElement();
        builder.AddMarkupContent(8, "\r\n");

        builder.OpenElement(9, "button");
        builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Load));
        builder.AddContent(11, "Load");
        builder.CloseElement();
        builder.AddMarkupContent(12, "\r\n\r\n");

        builder.OpenElement(13, "ul");
        builder.AddAttribute(14, "class", "list-unstyled");
        // Each item reuses sequence numbers 15 to 22, because Blazor ties sequence numbers to
        // positions in the code rather than to loop passes.
        foreach (var todo in todos)
        {
            builder.OpenElement(15, "input");
            builder.AddAttribute(16, "value", BindConverter.FormatValue(todo.Title));
            // The binder writes the new text into this item's Title when the input raises its
            // change event, then the page re-renders.
            builder.AddAttribute(17, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => todo.Title = value, todo.Title));
            // Names "value" as the attribute this onchange handler updates, so the renderer keeps
            // the DOM value and the stored Title in step.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(18, "\r\n        ");

            builder.OpenElement(19, "input");
            builder.AddAttribute(20, "type", "checkbox");
            builder.AddAttribute(21, "checked", BindConverter.FormatValue(todo.IsDone));
            builder.AddAttribute(22, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => todo.IsDone = value, todo.IsDone));
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(23, "\r\n\r\n");

        builder.OpenElement(24, "input");
        builder.AddAttribute(25, "placeholder", "Something todo");
        builder.AddAttribute(26, "value", BindConverter.FormatValue(newTodo));
        builder.AddAttribute(27, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => newTodo = value, newTodo));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.AddMarkupContent(28, "\r\n");

        builder.OpenElement(29, "button");
        builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddTodo));
        builder.AddContent(31, "Add todo");
        builder.CloseElement();
    }

    void AddTodo()
    {
        // Null, empty or whitespace-only text is ignored, so blank items are never added.
        if (!string.IsNullOrWhiteSpace(newTodo))
        {
            todos.Add(new TodoItem() { Title = newTodo });
            // Clearing the field empties the input on the next render.
            newTodo = string.Empty;
        }
    }

    private async Task Save()
    {
        string serializedTodos = JsonSerializer.Serialize(todos);
        string fileName = Path.Combine(FileSystem.AppDataDirectory, "todo.json");

        File.WriteAllText(fileName, serializedTodos);

        // The alert appears only after the file has been written, and it shows the full path.
        await Application.Current.MainPage.DisplayAlert("List Saved", $"List has been saved to {fileName}", "OK");
    }

    private void Load()
    {
        string fileName = Path.Combine(FileSystem.AppDataDirectory, "todo.json");
        if (!File.Exists(fileName))
        {
            // With no saved file, the current list is left as it is.
            return;
        }

        var persisted = JsonSerializer.Deserialize<List<TodoItem>>(File.ReadAllText(fileName));
        // Clear followed by AddRange refills the same list object instead of replacing it.
        todos.Clear();
        todos.AddRange(persisted);
    }
}
