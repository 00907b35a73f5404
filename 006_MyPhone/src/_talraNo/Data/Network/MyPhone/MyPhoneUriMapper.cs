using _talraNo.Data.Util;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using MyPhone.Notifications;
using System.Diagnostics.CodeAnalysis;

#pragma warning disable CA1050 // Declare types in namespaces

namespace _talraNo.Data.Network.MyPhone;

/// <summary>
/// Encapsulates the <see cref="Uri"/>s needed for MyPhone protocol communication.
/// </summary>
public record UrlSet(Uri BaseUrl, Uri MyPhoneUrl, Uri ChannelUrl);

public static class MyPhoneUrlUtils
{
	public const string MYPHONE_HANDLER_ENDPOINT = "myphone/a.MyPhoneAsyncHandler";
	public const string MYPHONE_SEVICE_ENDPOINT = "myphone/MPWebService.asmx";

	public static Uri GetChannelUrl(Uri myPhoneUrl)
	{
		ArgumentNullException.ThrowIfNull(myPhoneUrl);
		// Keeps every path segment except the first and last and puts "a.MyPhoneAsyncHandler" in
		// place of the last. The segments keep their trailing '/', so they are joined as they are.
		return new UriBuilder(myPhoneUrl)
		{
			Path = string.Concat(myPhoneUrl.Segments[1..^1]) + "a.MyPhoneAsyncHandler"
		}.Uri;
	}

	public static Uri GetBaseUrl(Uri myPhoneUrl)
	{
		ArgumentNullException.ThrowIfNull(myPhoneUrl);
		// Clears the path but keeps the scheme, host, port and query.
		return new UriBuilder(myPhoneUrl)
		{
			Path = string.Empty
		}.Uri;
	}

	public static Uri GetMyPhoneUrl(Uri baseUrl)
	{
		ArgumentNullException.ThrowIfNull(baseUrl);
		// Replaces any existing path of the base address, so a base with a subpath loses it.
		return new UriBuilder(baseUrl)
		{
			Path = MYPHONE_SEVICE_ENDPOINT
		}.Uri;
	}

	public static UrlSet CreateFromMyPhoneUrl(Uri myPhoneUri)
	{
		ArgumentNullException.ThrowIfNull(myPhoneUri);

		Uri baseUri = GetBaseUrl(myPhoneUri);
		Uri channelUri = GetChannelUrl(myPhoneUri);

		return new UrlSet(baseUri, myPhoneUri, channelUri);
	}

	public static UrlSet CreateFromBaseUrl(Uri baseUrl)
	{
		ArgumentNullException.ThrowIfNull(baseUrl);

		var baseUri = baseUrl;
		Uri myPhoneUri = GetMyPhoneUrl(baseUri);
		// Relative resolution drops the last path segment of baseUrl unless it ends with '/', so
		// results differ from GetMyPhoneUrl for bases that have a path.
		Uri channelUri = new(baseUri, MYPHONE_HANDLER_ENDPOINT);

		return new UrlSet(baseUri, myPhoneUri, channelUri);
	}
}
