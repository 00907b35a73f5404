/*
 * Converts an enum setting to and from its stored string through an ordered list of enum-to-string
 * pairs. Parsing falls back to a default value, while formatting an unlisted value throws.
 */
using System.Collections.Immutable;
using System.Text.Json;
using Destructurama.Attributed;
using Serilog;

namespace _talraNo.Data.Settings;

public record EnumSettingDescriptor<T>(string Key, T DefaultValue, ImmutableList<KeyValuePair<T, string>> PossibleValues)
  : IEnumSettingDescriptor
  where T : Enum
{
  /// <summary>
  /// Matching is exact and case-sensitive, and the first matching pair wins; with ContactFilter,
  /// "Company" gives Company, while "company" or null gives the default All.
  /// </summary>
  public T ParseSettingValue(string settingValue) => PossibleValues
    .Where(kv => kv.Value == settingValue).Select(kv => kv.Key).DefaultIfEmpty(DefaultValue).First();

  /// <summary>
  /// When nothing matches, FirstOrDefault returns a pair whose Value is null, and the ?? then
  /// throws.
  /// </summary>
  public string GetSettingValue(T enumValue) => PossibleValues.FirstOrDefault(kv => Equals(kv.Key, enumValue)).Value
    ?? throw new ArgumentOutOfRangeException(nameof(enumValue), enumValue, "unknown EnumSettingDescriptor value");

  public string GetDefaultSettingValue() => GetSettingValue(DefaultValue);
}
