/*
 * Turns localization keys and exceptions into user-facing text through an ILocalizationService.
 * GetErrorText tests the exception's type in a fixed order: localized, server, HTTP,
 * request-failed, and then a generic error text.
 */
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;

namespace _talraNo.Data.Util;

public static class LocalizationServiceExt
{
    public static string GetStringFromHtml(this ILocalizationService localizationService, string key) {
        return localizationService.GetString(key).ConvertToPlainText();
    }

    public static string GetErrorText(this ILocalizationService locService, Exception e) {
        // A LocalizedException resolves its own key, so it takes priority over the type checks
        // below.
        if (e is LocalizedException localizedException) return localizedException.GetLocalizedMessage(locService);

        if (e is ServerException serverException) {
            // Server code 46 always maps to this fixed localized warning, whatever the exception
            // message says.
            if (serverException.Code == 46)
                return locService.GetString("t_RequiresSimultaneousCallsWarningPro/Text");

            // An empty server message falls back to a generic text plus "(errorType/code)", with
            // the error type printed as its integer value.
            if (string.IsNullOrEmpty(e.Message)) {
                var str2 = locService.GetString("t_ProfilesServerErrorCode/Text");
                return $"{str2} ({(int)serverException.ErrorType}/{serverException.Code})";
            }

            return e.Message;
        }

        if (e is HttpException httpException) {
            if (string.IsNullOrEmpty(e.Message)) {
                var str1 = locService.GetString("t_ProfilesServerErrorCode/Text");
                return $"{str1} ({httpException.Reason}/{httpException.Code})";
            }

            return e.Message;
        }

        // Any other exception type ends up here, getting either the request-failed text or the
        // generic error text.
        return e is RequestFailedException
            ? locService.GetString("t_RequestFailed/Text")
            : locService.GetString("t_Error/Text");
    }
}
