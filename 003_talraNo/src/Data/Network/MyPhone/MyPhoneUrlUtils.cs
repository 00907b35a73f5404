using System;

namespace _talraNo.Data.Network.MyPhone;

internal static class MyPhoneUrlUtils
{
    public const string MYPHONE_HANDLER_ENDPOINT = "myphone/a.MyPhoneAsyncHandler";
    public const string MYPHONE_SEVICE_ENDPOINT = "myphone/MPWebService.asmx";

    public static string GetChannelUrl(string url)
    {
        Uri uri = new Uri(url);
        // Drops the first segment ("/") and the last one; e.g. "/a/b/c" yields "a/b/" so the path
        // becomes "a/b/a.MyPhoneAsyncHandler".
        string append = string.Concat(uri.Segments[1..^1]);

        return new UriBuilder(uri)
        {
            Path = append + "a.MyPhoneAsyncHandler"
        }.ToString();
    }

    public static string GetBaseUrl(string myPhoneUrl)
    {
        Uri uri = new Uri(myPhoneUrl);
        return new UriBuilder(uri)
        {
            Path = string.Empty
        }.ToString();
    }
}
