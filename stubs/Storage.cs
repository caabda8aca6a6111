// Stand-in for MAUI's storage helpers (Microsoft.Maui.Storage) and the Windows folder picker
// (Windows.Storage.Pickers): packaged files come from the app's output folder, and the OS dialogs
// are questions on the console, where an empty answer is a cancel.
using Microsoft.Maui.Storage;

namespace Microsoft.Maui.Storage
{
    public static class FileSystem
    {
        /// <summary>
        /// The app's folder in the user's data folder, created if missing.
        /// </summary>
        public static string AppDataDirectory =>
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                Microsoft.Maui.Controls.Application.Current.GetType().Assembly.GetName().Name)).FullName;

        public static Task<Stream> OpenAppPackageFileAsync(string filename) =>
            Task.Run<Stream>(() => File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    public class FilePicker
    {
        public static FilePicker Default { get; } = new FilePicker();

        public async Task<FileResult> PickAsync()
        {
            string path = await ConsoleDialog.AskPath("File to open");
            return path == null ? null : new FileResult(path);
        }
    }

    internal static class ConsoleDialog
    {
        /// <summary>
        /// Asks for a path on the console and gives it in full, as a dialog would; null when the
        /// answer is empty.
        /// </summary>
        internal static Task<string> AskPath(string question) => Task.Run(() =>
        {
            Console.Write(question + " (empty to cancel): ");
            string answer = Console.ReadLine()?.Trim();
            return string.IsNullOrEmpty(answer) ? null : Path.GetFullPath(answer);
        });
    }
}

namespace Windows.Storage
{
    public class StorageFolder
    {
        public StorageFolder(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}

namespace Windows.Storage.Pickers
{
    public class FolderPicker
    {
        public IList<string> FileTypeFilter { get; } = new List<string>();

        public async Task<StorageFolder> PickSingleFolderAsync()
        {
            string path = await ConsoleDialog.AskPath("Folder to save in");
            return path == null ? null : new StorageFolder(path);
        }
    }
}
