using _talraNo.Data.Network.Downloads;

namespace _talraNo.Data.Recordings;

public sealed record RecordingDownloadRequest : DownloadRequest
{
	private const string RelativeUrlPattern = "/MyPhone/downloadRecording/{0}";
	private const string FileNamePattern = "{0}({1}).wav";

	public string Domain { get; }

	public string ExtensionNumber { get; }

	public RecordingDownloadRequest( RecordingProfileInfo profileInfo, int recordingId, DateTime recordingStartDate ) :
		base( profileInfo.Guid, GetRelativeUrl( recordingId ), GetFileName( recordingId, recordingStartDate ), DownloadType.Recordings )
	{
		ArgumentNullException.ThrowIfNull( profileInfo );

		Domain = profileInfo.Domain;
		ExtensionNumber = profileInfo.ExtensionNumber;
	}

	/// <summary>
	/// The id is formatted with the current culture. The path is relative, so the base request
	/// resolves the host.
	/// </summary>
	private static string GetRelativeUrl( int recordingId ) => string.Format( RelativeUrlPattern, recordingId );

	/// <summary>
	/// The name is the start time as 14 digits (year to second), then the id in parentheses, e.g.
	/// id 42 gives "yyyyMMddHHmmss(42).wav". The id keeps recordings that start in the same second
	/// apart.
	/// </summary>
	private static string GetFileName( int recordingId, DateTime recordingStartDate ) =>
		string.Format( FileNamePattern, $"{recordingStartDate:yyyyMMddHHmmss}", recordingId );
}
