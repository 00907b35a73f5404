/*
 * Small Uri helpers: turning a string into a Uri without throwing, and setting one query parameter
 * on an existing Uri.
 */
namespace _talraNo.Data.Util;

using System;
using System.Collections.Specialized;
using System.Web;

public static class UriExtensions
{
    public static Uri? ToUri(this string str, UriKind kind = UriKind.RelativeOrAbsolute)
    {
        if (string.IsNullOrEmpty(str))
            return null;

        if (Uri.TryCreate(str, kind, out Uri? uri))
            return uri;

        return null;
    }

    public static Uri AddParameter(this Uri url, string paramName, string paramValue)
    {
        UriBuilder uriBuilder = new(url);
        NameValueCollection @params = HttpUtility.ParseQueryString(uriBuilder.Query);
        // Assigning through the indexer replaces any existing values of that name instead of
        // adding a duplicate.
        @params[paramName] = paramValue;
        uriBuilder.Query = @params.ToString();

        return uriBuilder.Uri;
    }
}
