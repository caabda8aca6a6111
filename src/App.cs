namespace REMSView;

/// <summary>
/// The MAUI application; its window shows the MainPage.
/// </summary>
public class App : Microsoft.Maui.Controls.Application
{
    public App()
    {
        MainPage = new MainPage();
    }
}
