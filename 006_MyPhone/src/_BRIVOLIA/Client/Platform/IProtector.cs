/*
 * ProtectAsync turns text into bytes and UnprotectAsync turns bytes into text. The Base64 pair
 * takes and returns strings.
 */
using System.Threading.Tasks;

namespace _BRIVOLIA.Client.Platform;

public interface IProtector
{
    Task<byte[]> ProtectAsync(string text);
    Task<string> UnprotectAsync(byte[] encryptedData);
    Task<string> EncryptBase64Async(string text);
    Task<string> DecryptBase64Async(string encryptedText);
}
