using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Util.Wrappers;
namespace _talraNo.Data.FileManager;

/// <summary>
/// Pairs a download request outcome with the profile and relative URL it was made for.
/// </summary>
public sealed record DownloadResult(string ProfileGuid, string RelativeUrl, OperationResult<DownloadRequest> DownloadRequestResult);
