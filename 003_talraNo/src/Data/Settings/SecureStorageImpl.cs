/*
 * Keeps one string in a single file in the app's local folder, passing it through the injected
 * protector both ways. SaveAsync protects the text, refuses results over the save limit and
 * overwrites the file. LoadAsync reads up to the load limit and unprotects the bytes. It returns
 * an empty string when the file is missing or empty.
 */
using _BRIVOLIA.Client.Platform;
using System;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;

using CommunityToolkit.WinUI.Helpers;

using Windows.Storage;

namespace _talraNo.Data.Settings
{
    public class SecureStorageImpl : ISecureStorage
    {
        private readonly IProtector _protector;

        private const string FILE_NAME = ".data";
        /// <summary>
        /// Saves may write at most 1 MiB of protected bytes, while a load reads up to 2 MiB
        /// (2,097,152 bytes) in one call.
        /// </summary>
        private const int MAX_SIZE_SAVE = 1024 * 1024;
        private const int MAX_SIZE_LOAD = 2 * 1024 * 1024;

        public SecureStorageImpl(IProtector protector)
        {
            _protector = protector;
        }

        public async Task SaveAsync(string data)
        {
            var buffer = await _protector.ProtectAsync(data);

#pragma warning disable CA1508 // Avoid dead conditional code
            // The size is checked after protection, so the limit applies to the protected bytes
            // and not to the length of the input text.
            if (buffer.Length > MAX_SIZE_SAVE)
            {
                throw new InvalidDataException("the data size exempts the maximum size");
            }
#pragma warning restore CA1508 // Avoid dead conditional code

            StorageFolder localFolder = ApplicationData.Current.LocalFolder;
            // Reuses the existing file, or creates it on the first save.
            StorageFile file = await (await localFolder.FileExistsAsync(FILE_NAME) ? localFolder.GetFileAsync(FILE_NAME) : localFolder.CreateFileAsync(FILE_NAME)).AsTask();
            using Stream stream = (await file.OpenStreamForWriteAsync()) ?? throw new IOException("failed to open storage file");
            // Truncates the file before writing, so a shorter payload leaves no trailing bytes
            // from an earlier, longer one.
            stream.SetLength(0);
            await buffer.AsStream().CopyToAsync(stream);
        }

        public async Task<string> LoadAsync()
        {
            StorageFolder localFolder = ApplicationData.Current.LocalFolder;
            if (!await localFolder.FileExistsAsync(FILE_NAME))
            {
                return string.Empty;
            }

            StorageFile file = await localFolder.GetFileAsync(FILE_NAME).AsTask();
            using var stream = await file.OpenReadAsync() ?? throw new IOException("failed to open the storage file");

            var content = new byte[MAX_SIZE_LOAD];
            var buffer = await stream.ReadAsync(content.AsBuffer(), MAX_SIZE_LOAD, Windows.Storage.Streams.InputStreamOptions.None) ?? throw new IOException("failed to read the storage file");
            if (buffer.Length == 4 * 1024 * 1024)
            {
                await file.DeleteAsync();
                return string.Empty;
            }
            if (buffer.Length == 0) { return string.Empty; }

            return await _protector.UnprotectAsync(buffer);
        }
    }
}
