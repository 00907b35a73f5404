using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.Recordings;

/// <summary>
/// Holds a profile guid and relative URL together with the outcome of building their download
/// request.
/// </summary>
public sealed record RecordingDownloadResult( string ProfileGuid, string RelativeUrl, OperationResult<RecordingDownloadRequest> DownloadRequestResult );
