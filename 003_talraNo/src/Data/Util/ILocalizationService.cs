namespace _talraNo.Data.Util;

public interface ILocalizationService
{
    string GetString(string localizationKey);

    /// <summary>
    /// This overload applies formatParams to the string found for the key.
    /// </summary>
    string GetString(string localizationKey, params object[] formatParams);
}
