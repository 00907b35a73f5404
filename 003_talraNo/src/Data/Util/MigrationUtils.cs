/*
 * File helpers built on Windows.Storage: reading a whole stream as text, checking a path for
 * invalid characters, and checking whether a folder contains a file.
 */
using System.Text;
using Windows.Storage;
using Windows.Storage.Streams;

namespace _talraNo.Data.Util;

public static class MigrationUtils
{
    public static async Task<string?> ReadTextAsync(this IRandomAccessStream stream,
        Encoding? encoding = null) {
        // Reading always starts at position 0, whatever the stream's current position is.
        var dataReader = new DataReader(stream.GetInputStreamAt(0));
        await dataReader.LoadAsync((uint)stream.Size);
        var data = new byte[stream.Size];
        dataReader.ReadBytes(data);
        // Without an encoding, ASCII is used to decode the bytes.
        encoding ??= Encoding.ASCII;
        return encoding.GetString(data);
    }

    public static bool IsFilePathValid(string? filePath) {
        var illegalChars = Path.GetInvalidPathChars();
        // Only the characters returned by Path.GetInvalidPathChars are checked.
        return filePath!.All(c => !illegalChars.Contains(c));
    }

    public static async Task<bool> FileExistsInFolderAsync(StorageFolder folder, string fileName) {
        var item = await folder.TryGetItemAsync(fileName).AsTask().ConfigureAwait(false);
        // TryGetItemAsync gives null for a missing item, and a folder with that name also returns
        // false.
        return item != null && item.IsOfType(StorageItemTypes.File);
    }
}
