namespace MauiMadness.Data;

/// <summary>
/// One entry of the todo list, saved to and loaded from todo.json.
/// </summary>
public class TodoItem
{
    public string? Title { get; set; }
    public bool IsDone { get; set; }
}
