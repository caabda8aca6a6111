/*
 * Asks the MAUI file picker for one file and returns its full path, or null.
 */
using System;

using MPicker = Microsoft.Maui.Storage.FilePicker;
using System.Threading.Tasks;

namespace REMSView.Libraries;

public class FilePicker : IFilePicker
{
    public async Task<string> PickFile()
    {
        var file = await MPicker.Default.PickAsync();

        return file?.FullPath;
    }
}
