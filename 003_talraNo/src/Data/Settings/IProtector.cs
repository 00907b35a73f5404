using System.Threading.Tasks;
using Windows.Storage.Streams;

namespace _talraNo.Data.Settings;

/// <summary>
/// Represents Protector service for encryption/decryption operations.
/// </summary>
public interface IProtector
{
    Task<IBuffer> ProtectAsync(string data);

    Task<string> UnprotectAsync(IBuffer encryptedData);

    /// <summary>
    /// Text-to-text variants. The pair above works with IBuffer instead.
    /// </summary>
    Task<string> EncryptBase64Async(string text);

    Task<string> DecryptBase64Async(string encryptedText);
}
