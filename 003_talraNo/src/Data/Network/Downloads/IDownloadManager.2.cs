/*
 * Declares the download contract: requests go in as DownloadRequest values, cancellation takes int
 * record ids, and records, downloaded paths and progress come back as observable streams.
 */
using _talraNo.Data.Network.Http;
using _talraNo.Data.Util;

namespace _talraNo.Data.Network.Downloads;

public interface IDownloadManager
{
    int EnqueueDownload(DownloadRequest downloadRequest);
    IObservable<string?> GetDownloaded(DownloadRequest downloadRequest);
    IObservable<ReadOnlyList<DownloadRecord>> DownloadsStream { get; }
    void CancelDownloads(IEnumerable<int> recordIds);
    IObservable<DownloadProgress?> GetProgress(string? profileGuid, string relativeUrl);
    IObservable<string> DownloadAndFetchFilePath(DownloadRequest downloadRequest);
}
