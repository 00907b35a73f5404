using _BRIVOLIA.Client.Platform;
using System;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using _talraNo.Data.Util;
using Windows.Storage;
using Windows.Storage.Streams;

namespace _talraNo.Platform.Windows.Secure;

/// <summary>
/// Keeps one encrypted secret in the file ".data" in the app's local folder. A missing or empty
/// file reads back as an empty string.
/// </summary>
public class SecureStorageImpl : ISecureStorage
{
    private readonly IProtector _protector;
    private const string FILE_NAME = ".data";
    private const int MAX_SIZE_SAVE = 1024*1024; // 1 MB 
    /// <summary>
    /// The read limit is twice the save limit, so anything this class writes can be read back
    /// whole.
    /// </summary>
    private const int MAX_SIZE_LOAD = 2*1024*1024; // 2 MB 
    
    public SecureStorageImpl(IProtector protector)
    {
        _protector = protector;
    }

    public async Task SaveAsync(string data)
    {
        byte[] cipher = await _protector.ProtectAsync(data);

        // The limit applies to the ciphertext, not the input text. On throw the existing file is
        // left unchanged.
        if (cipher.Length > MAX_SIZE_SAVE)
        {
            throw new InvalidDataException("the data size exempts the maximum size");
        }
        
        StorageFolder tempFolder = ApplicationData.Current.LocalFolder;

        StorageFile file;
        if (await MigrationUtils.FileExistsInFolderAsync(tempFolder, FILE_NAME))
        {
            file = await tempFolder.GetFileAsync(FILE_NAME);
        }
        else
        {
            file = await tempFolder.CreateFileAsync(FILE_NAME);
        }

        var stream = await file.OpenStreamForWriteAsync() ?? throw new IOException("failed to open storage file");
        try
        {
            // Truncate first so a shorter cipher leaves no trailing bytes from an older, longer
            // one.
            stream.SetLength(0);
            stream.Write(cipher);
        }
        finally
        {
            // Disposing in finally releases the file handle even when the write throws.
            await stream.DisposeAsync();
        }
    }

    public async Task<string> LoadAsync()
    {
        StorageFolder tempFolder = ApplicationData.Current.LocalFolder;

        if (!await MigrationUtils.FileExistsInFolderAsync(tempFolder, FILE_NAME))
        {
            return string.Empty; // default, no profile password
        }

        var file = await tempFolder.GetFileAsync(FILE_NAME);
        using var stream = await file.OpenReadAsync() ?? throw new IOException("failed to open the storage file");
        // At most MAX_SIZE_LOAD bytes (2 MB) are read. Anything past that stays unread.
        var bytes = new byte[MAX_SIZE_LOAD];
        var buffer = await stream.ReadAsync(bytes.AsBuffer(), MAX_SIZE_LOAD, InputStreamOptions.None) ?? throw new IOException("failed to read the storage file");
            
        if (buffer.Length == 2 * MAX_SIZE_LOAD)
        {
            // maybe someone is trying to crash the program via OOM
            stream.Dispose();
            await file.DeleteAsync();
            return string.Empty;
        }
        else if (buffer.Length == 0)
        {
            // no profile password, but the file exists for some reason
            return string.Empty;
        }

        byte[] cipher = buffer.ToArray();
        return await _protector.UnprotectAsync(cipher);
    }
}
