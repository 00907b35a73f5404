namespace _talraNo.Data.Util;

public interface ILocalizationService
{
    string GetString(string localizationKey);

    /// <summary>
    /// formatParams fill the placeholders in the localized string.
    /// </summary>
    string GetString(string localizationKey, params object[] formatParams);

    /// <summary>
    /// Accessibility texts (the tray icon's tooltip) are read from the same resources by key.
    /// </summary>
    string GetAccessibilityText(string key) => GetString(key);
}
