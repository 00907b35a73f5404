/*
 * File operations on DownloadRequest values: a status stream, start, public storage path, deletion
 * and a per-profile error stream. Results come wrapped in OperationResult.
 */
namespace _talraNo.Data.FileManager;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Data.Network.Downloads;
using System;

public interface IFileManager
{
    IObservable<OperationResult<DownloadFileStatus>> GetFileStatusStream(DownloadRequest downloadRequest);
    /// <summary>
    /// Returns nothing; GetFileStatusStream for the same request is the way to follow the download.
    /// </summary>
    void RunDownloading(DownloadRequest downloadRequest);
    OperationResult<(string MediaPath, string FileName)> GetPublicStorageFolderPath(DownloadRequest downloadRequest);
    IObservable<Exception> GetDownloadingErrorStream(string profileGuid);
    IObservable<OperationResult> Delete(DownloadRequest downloadRequest);
}
