using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;

namespace _talraNo.Data.Util
{
    public static class LocalizationServiceExt
    {
        /// <summary>
        /// The accessible name of the element whose x:Uid is the key (its AutomationProperties.Name resource).
        /// </summary>
        public static string GetAccessibilityText(this ILocalizationService localizationService, string key) =>
            localizationService.GetString($"{key}/[using:Microsoft.UI.Xaml.Automation]AutomationProperties/Name");

        /// <summary>
        /// Returns a localized error message for an exception.
        /// </summary>
        /// <param name="localizationService">Service used for accessing the resource.</param>
        /// <param name="key">Resource key for the message</param>
        /// <remarks>
        /// The resource is expected to contain html markup, so this method
        /// converts it to a plain text before returning.
        /// </remarks>
        public static string GetStringFromHtml(this ILocalizationService localizationService, string key)
        {
            return HtmlUtil.ConvertToPlainText(localizationService.GetString(key));
        }

        public static string GetErrorText(this ILocalizationService locService, Exception e)
        {
            switch (e)
            {
                case LocalizedException localized:
                    // A localized exception supplies its own message, so this case must stay ahead
                    // of the type-specific cases.
                    return localized.GetLocalizedMessage(locService);

                case ServerException serverException:
                {
                    // Server code 46 maps to a fixed localized warning before the server's own
                    // message is considered.
                    if (serverException.Code == 46)
                    {
                        return locService.GetString("t_RequiresSimultaneousCallsWarningPro/Text");
                    }

                    if (string.IsNullOrEmpty(serverException.Message))
                    {
                        var format = locService.GetString("t_ProfilesServerErrorCode/Text");
                        // A server error without a message becomes, for example, "<localized text>
                        // (3/17)", combining the numeric error type with the code.
                        return $"{format} ({(int)serverException.ErrorType}/{serverException.Code})";
                    }

                    return serverException.Message;
                }

                case HttpException httpException:
                {
                    if (string.IsNullOrEmpty(httpException.Message))
                    {
                        var format = locService.GetString("t_ProfilesServerErrorCode/Text");
                        // HTTP errors use the same fallback, with the reason in place of the error
                        // type.
                        return $"{format} ({httpException.Reason}/{httpException.Code})";
                    }

                    return httpException.Message;
                }

                case RequestFailedException:
                    return locService.GetString("t_RequestFailed/Text");

                default:
                    // Unrecognized exceptions get a generic localized message and no details.
                    return locService.GetString("t_Error/Text");
            }
        }
    }
}
