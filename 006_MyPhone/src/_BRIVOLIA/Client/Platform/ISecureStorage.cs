/*
 * Stores a single string with no key: SaveAsync takes it, and LoadAsync returns a string.
 */
using System.Threading.Tasks;

namespace _BRIVOLIA.Client.Platform;

public interface ISecureStorage
{
    Task<string> LoadAsync();
    Task SaveAsync(string data);
}
