/*
 * Shows the Windows folder picker, bound to the app's first window, and returns the chosen
 * folder's path, or null when none is picked.
 */
using System;

using Windows.Storage;
using Windows.Storage.Pickers;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using WinRT.Interop;
using System.Threading.Tasks;

namespace REMSView.Libraries;

public class FolderPicker : IFolderPicker
{
    // This will be a bit different for Windows
    public async Task<string> PickFolder()
    {
        var folderPicker = new Windows.Storage.Pickers.FolderPicker();
        folderPicker.FileTypeFilter.Add("*");

        IntPtr hwnd = ((MauiWinUIWindow)Application.Current.Windows[0].Handler.PlatformView).WindowHandle;

        // A WinUI desktop picker must be bound to a window handle before it is shown.
        WinRT.Interop.InitializeWithWindow.Initialize(folderPicker, hwnd);

        var folder = await folderPicker.PickSingleFolderAsync();

        return folder?.Path;
    }
}
