using System.Text.Json;
using _talraNo.Data.Settings;

namespace _talraNo.Data.Util;

/// <summary>
/// Interacts with windows credential storage
/// </summary>
public interface ISecureSettingsService
{
    IObservable<Unit> Save(string key, string value);
    /// <summary>
    /// defaultValue is returned when nothing is stored under the key.
    /// </summary>
    IObservable<string> Get(string key, string defaultValue);
}
