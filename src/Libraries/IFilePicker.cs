/*
 * Contract for picking one file and getting its path back asynchronously.
 */
using System.Threading.Tasks;

namespace REMSView.Libraries;

public interface IFilePicker
{
    Task<string> PickFile();
}
