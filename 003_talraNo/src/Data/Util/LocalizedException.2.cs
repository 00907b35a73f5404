/*
 * Exception that keeps a localization key and optional format arguments beside its plain message.
 * The base message can go to logs, while GetLocalizedMessage asks an ILocalizationService for the
 * text shown to users.
 */
using System;

namespace _talraNo.Data.Util;

public class LocalizedException : Exception
{
    private readonly string _localizationKey;
    private readonly object[] _formatParams;

    public LocalizedException(string localizationKey, string message) : base(message)
    {
        _localizationKey = localizationKey;
        _formatParams = Array.Empty<object>();
    }

    public LocalizedException(string localizationKey, string message, params object[] formatParams) : base(message)
    {
        _localizationKey = localizationKey;
        _formatParams = formatParams;
    }

    public string GetLocalizedMessage(ILocalizationService localizationService)
    {
        // With no format arguments, the key-only GetString overload is used.
        if (_formatParams.Length == 0)
        {
            return localizationService.GetString(_localizationKey);
        }
        return localizationService.GetString(_localizationKey, _formatParams);
    }
}
