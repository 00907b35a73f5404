/*
 * Declares opening a folder with a file selected, returning an OperationResult.
 */
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Platform;

public interface IExplorerService
{
    OperationResult OpenFolderAndSelectFile(string folderPath, string fileName);
}
