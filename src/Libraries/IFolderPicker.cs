/*
 * Contract for picking one folder and getting its path back asynchronously.
 */
using System.Threading.Tasks;

namespace REMSView.Libraries;

public interface IFolderPicker
{
    Task<string> PickFolder();
}
