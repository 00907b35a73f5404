using System.Threading.Tasks;

namespace _talraNo.Data.Settings;

/// <summary>
/// Represents methods for data load/save from/to secure storage.
/// </summary>
public interface ISecureStorage
{
    /// <summary>
    /// Loads and saves one whole string, with no keys.
    /// </summary>
    Task<string> LoadAsync();

    Task SaveAsync(string data);
}
