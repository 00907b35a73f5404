/*
 * Converts strings to URIs without throwing and adds query parameters to URIs.
 */
using System;

#nullable enable
namespace _talraNo.Data.Util;

public static class UriExtensions
{
    public static Uri? ToUri(this string? str, UriKind kind = UriKind.RelativeOrAbsolute)
    {
        if (string.IsNullOrEmpty(str)) return null;
        return Uri.TryCreate(str, kind, out var uri) ? uri : null;
    }

    public static Uri AddParameter(this Uri url, string paramName, string paramValue)
    {
        var uriBuilder = new UriBuilder(url);
        var paramsCollection = System.Web.HttpUtility.ParseQueryString(uriBuilder.Query);
        // Setting by name replaces any existing value, so adding b=2 to ?b=1 gives ?b=2.
        paramsCollection[paramName] = paramValue;
        uriBuilder.Query = paramsCollection.ToString();
        return uriBuilder.Uri;
    }
}
