/*
 * An exception that carries a localization key and optional format arguments, so its message can
 * be resolved through ILocalizationService. The base message stays the plain text passed in.
 */
namespace _talraNo.Data.Util;

public class LocalizedException : Exception
{
    private readonly string _localizationKey;
    private readonly object[] _formatParams;

    public LocalizedException(string localizationKey, string message) : base(message) {
        _localizationKey = localizationKey;
        _formatParams = [];
    }

    public LocalizedException(string localizationKey, string message, Exception innerException) : base(
        message, innerException) {
        _localizationKey = localizationKey;
        _formatParams = [];
    }

    public LocalizedException(string localizationKey, string message, params object[] formatParams) : base(
        message) {
        _localizationKey = localizationKey;
        _formatParams = formatParams;
    }

    public string GetLocalizedMessage(ILocalizationService localizationService) {
        // The unformatted GetString overload is used when there are no format parameters. The two
        // constructors without a params argument always take this path.
        if (_formatParams.Length == 0) return localizationService.GetString(_localizationKey);
        return localizationService.GetString(_localizationKey, _formatParams);
    }
}
