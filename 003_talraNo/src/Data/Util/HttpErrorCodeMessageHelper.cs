using System.ComponentModel;

namespace _talraNo.Data.Util;

public static class HttpErrorCodeMessageHelper
{
    /// <summary>
    /// Gets a localized error message based on HTTP status code and request context.
    /// </summary>
    /// <param name="httpCode">The HTTP status code of the response.</param>
    /// <param name="httpRequestContext">The context of the HTTP request.</param>
    /// <param name="localizationService">The localization service used to retrieve localized strings.</param>
    /// <returns>A localized error message to display to the user.</returns>
    public static string GetDisplayMessage(int httpCode, HttpRequestContext httpRequestContext, ILocalizationService localizationService)
    {
        ArgumentNullException.ThrowIfNull(localizationService, nameof(localizationService));
        // Rejects values cast from integers outside the enum before any lookup.
        if (!Enum.IsDefined(typeof(HttpRequestContext), httpRequestContext))
            throw new InvalidEnumArgumentException(nameof(httpRequestContext), (int)httpRequestContext, typeof(HttpRequestContext));

        switch (httpCode)
        {
            // A 404 or 500 for recordings means the file itself could not be reached.
            case 404 when httpRequestContext == HttpRequestContext.Recordings:
            case 500 when httpRequestContext == HttpRequestContext.Recordings:
                return localizationService.GetString("t_FileNotAccessible/Text");
            // Every other code or context, including any successful status, falls back to the
            // generic server error text.
            default:
                return localizationService.GetString("t_ServerInternalError/Text");
        }
    }
}
