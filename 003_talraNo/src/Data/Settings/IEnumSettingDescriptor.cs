using _BRIVOLIA.Client.Util.Settings;

namespace _talraNo.Data.Settings;

/// <summary>
/// Enum setting represented by a <code>string</code>.
/// Converts between strings and the corresponding enum value.
/// </summary>
/// <typeparam name="T"></typeparam>
public interface IEnumSettingDescriptor : ISettingDescriptor
{
    /// <summary>
    /// The default comes back in its string form, matching how the enum is represented.
    /// </summary>
    string GetDefaultSettingValue();
}
