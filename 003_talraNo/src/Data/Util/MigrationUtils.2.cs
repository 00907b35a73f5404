using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Windows.Storage;
using Windows.Storage.Streams;
using ReactiveUI;

namespace _talraNo.Data.Util;

public static class MigrationUtils
{
    public static bool IsFilePathValid(string filePath) /* https://stackoverflow.com/a/33072731 */
    {
        char[] illegalChars = Path.GetInvalidPathChars();
        // Only characters invalid in a path are checked, so an empty string counts as valid and
        // file-name-only characters such as '?' are not rejected.
        return filePath.All(c => !illegalChars.Contains(c));
    }

    /* https://learn.microsoft.com/en-us/windows/uwp/files/using-the-streamsocket-control#save-the-message-to-a-file */
    public static async Task<string> ReadTextAsync(this IRandomAccessStream stream, Encoding? encoding = null)
    {
        // Reading starts at position 0 whatever the stream's current position is, so the whole
        // stream is returned each time.
        DataReader reader = new DataReader(stream.GetInputStreamAt(0));
        await reader.LoadAsync((uint)stream.Size);
        byte[] bytes = new byte[stream.Size];
        reader.ReadBytes(bytes);
        // With no encoding given, ASCII is used, so any byte above 127 decodes to '?'.
        encoding ??= Encoding.ASCII;
        string text = encoding.GetString(bytes);

        return text;
    }

    /* https://stackoverflow.com/a/1219122 */
    /* https://stackoverflow.com/a/5993150 */
    public static async Task<bool> FileExistsInFolderAsync(StorageFolder folder, string fileName)
    {
        // TryGetItemAsync returns null instead of throwing when the name is absent, and a folder
        // with that name gives false.
        IStorageItem fileItem = await folder.TryGetItemAsync(fileName).AsTask().ConfigureAwait(false);
        return fileItem != null && fileItem.IsOfType(StorageItemTypes.File);
    }
}
