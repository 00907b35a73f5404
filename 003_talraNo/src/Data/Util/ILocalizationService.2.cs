namespace _talraNo.Data.Util;

public interface ILocalizationService
{
    string GetString(string localizationKey);

    /// <summary>
    /// formatParams fill the placeholders in the localized string.
    /// </summary>
    string GetString(string localizationKey, params object[] formatParams);
}
