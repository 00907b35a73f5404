/*
 * Encrypts and decrypts strings with the Windows data protection API, scoped to the local user. It
 * turns the ciphertext into Base64 and back so it can be stored as text. Strings become UTF-8
 * buffers before protection and are read back from UTF-8 after unprotection.
 */
using _BRIVOLIA.Client.Platform;
using System.Security.Cryptography;
using Windows.Security.Cryptography;
using Windows.Security.Cryptography.DataProtection;
using _talraNo.Data.Util;

namespace _talraNo.Data.Settings;

public class ProtectorImpl : IProtector
{
    private readonly BinaryStringEncoding _encoding = BinaryStringEncoding.Utf8;
		
    /// <summary>
    /// Protecting needs a descriptor, while unprotecting uses the parameterless constructor because
    /// the descriptor is read from the protected data itself.
    /// </summary>
    private readonly DataProtectionProvider _encryptor = new("LOCAL=user");
    private readonly DataProtectionProvider _decryptor = new();

    public async Task<Windows.Storage.Streams.IBuffer> ProtectAsync(string text)
    {
        var buf = CryptographicBuffer.ConvertStringToBinary(text, _encoding);
        var encryptedBuffer = await _encryptor.ProtectAsync(buf);
        return encryptedBuffer;
    }

    public async Task<string> UnprotectAsync(Windows.Storage.Streams.IBuffer encryptedBuffer)
    {
        var buf = await _decryptor.UnprotectAsync(encryptedBuffer);
        return CryptographicBuffer.ConvertBinaryToString(_encoding, buf);
    }

    public async Task<string> EncryptBase64Async(string text)
    {
        // Text for which IsEmpty holds is returned as is, without encryption.
        if (text.IsEmpty())
            return text;

        var buf = await ProtectAsync(text);
        CryptographicBuffer.CopyToByteArray(buf, out var arr);
        return Convert.ToBase64String(arr);
    }

    public async Task<string> DecryptBase64Async(string encryptedText)
    {
        // Text that is not valid Base64 makes FromBase64String throw, and SecureLoad's Catch turns
        // that fault into an empty value.
        var encryptedBuffer = CryptographicBuffer.CreateFromByteArray(Convert.FromBase64String(encryptedText));
        return await UnprotectAsync(encryptedBuffer);
    }
}
