/*
 * Builds the download request for one call recording. The server URL carries the recording id, and
 * the default file name joins the start time and the id. The base request gets the profile's guid,
 * domain and extension, and uses MyPhone session authentication. Create asks the path provider for
 * the local path and replaces that file name with the path's last segment.
 */
using _talraNo.Data.Network.Downloads;

namespace _talraNo.Data.Recordings;

public sealed record RecordingDownloadRequest : DownloadRequest
{
	private const string RelativeUrlPattern = "/MyPhone/downloadRecording/{0}";
	private const string FileNamePattern = "{0}({1}).wav";

	public RecordingDownloadRequest( RecordingProfileInfo profileInfo, int recordingId, DateTime recordingStartDate, string localPath ) :
		base( profileInfo.Guid, GetRelativeUrl( recordingId ), GetFileName( recordingId, recordingStartDate ), DownloadSecureType.MyPhoneAuthSession,
			localPath, profileInfo.Domain, profileInfo.ExtensionNumber, new RecordingDownloadTag() )
	{
	}

	/// <summary>
	/// The path provider names the recording's local file, so the file name is the one it gives.
	/// </summary>
	public static RecordingDownloadRequest Create( RecordingProfileInfo profileInfo, int recordingId, IPathProvider pathProvider )
	{
		ArgumentNullException.ThrowIfNull( profileInfo );
		ArgumentNullException.ThrowIfNull( pathProvider );

		var localPath = pathProvider.GetRecordingDownloadsPath( profileInfo.ExtensionNumber, profileInfo.Domain, recordingId ).Value;
		// A default start date would give a name like "00010101000000(42).wav"; the initializer
		// then sets Filename to the provider's file name.
		return new RecordingDownloadRequest( profileInfo, recordingId, default, localPath ) { Filename = Path.GetFileName( localPath ) };
	}

	/// <summary>
	/// For recording id 42 this yields "/MyPhone/downloadRecording/42".
	/// </summary>
	private static string GetRelativeUrl( int recordingId ) => string.Format( RelativeUrlPattern, recordingId );

	/// <summary>
	/// The timestamp runs from year down to second, so the names sort by time.
	/// </summary>
	private static string GetFileName( int recordingId, DateTime recordingStartDate ) =>
		string.Format( FileNamePattern, $"{recordingStartDate:yyyyMMddHHmmss}", recordingId );
}
