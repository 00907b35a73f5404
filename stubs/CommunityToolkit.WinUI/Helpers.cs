// Stand-in for CommunityToolkit.WinUI.Helpers (not served): StorageFileHelper's path check and FileExistsAsync.
using Windows.Storage;

namespace CommunityToolkit.WinUI.Helpers;

public static class StorageFileHelper
{
    /// <summary>True when the path is rooted and holds no character invalid in a path or file name.</summary>
    public static bool IsFilePathValid(string filePath)
    {
        if (string.IsNullOrWhiteSpace(filePath) || filePath.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
        {
            return false;
        }
        var fileName = Path.GetFileName(filePath);
        return fileName.Length > 0 && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
    }

    public static async Task<bool> FileExistsAsync(this StorageFolder folder, string fileName) =>
        await folder.TryGetItemAsync(fileName) is StorageFile;
}
