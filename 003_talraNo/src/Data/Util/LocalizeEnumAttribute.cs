/*
 * Lets enum fields carry a localization key in an attribute and reads that key back by reflection.
 */
using System.Reflection;

namespace _talraNo.Data.Util;

[AttributeUsage(AttributeTargets.Field)]
public class LocalizeEnumAttribute : Attribute
{
    public string Key { get; set; } = string.Empty;
}

public static class LocalizeEnumHelper
{
    public static string? GetLocalizationKey<T>(T value) where T : Enum {
        // The lookup uses the value's name, so a value with no declared member of that name leaves
        // GetMember empty and makes First throw InvalidOperationException.
        var name = value.GetType().GetMember(value.ToString()).First();
        var customAttribute = name.GetCustomAttribute<LocalizeEnumAttribute>();
        if (customAttribute is null) return null;
        return customAttribute.Key;
    }
}
