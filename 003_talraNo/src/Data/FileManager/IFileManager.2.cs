using _talraNo.Data.Network.Downloads;
using System;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.FileManager
{
    /// <summary>
    /// Status, errors and deletion come back as results rather than thrown exceptions, except the
    /// error stream.
    /// </summary>
    public interface IFileManager
    {
        IObservable<OperationResult<DownloadFileStatus>> GetFileStatusStream(DownloadRequest downloadRequest);
        void RunDownloading(DownloadRequest downloadRequest);
        /// <summary>
        /// Returns both a public folder path and an internal storage path for one request.
        /// </summary>
        OperationResult<(string PublicStorageFolderPath, string InternalStorageFolderPath)> GetPublicStorageFolderPath(DownloadRequest downloadRequest);

        IObservable<Exception> GetDownloadingErrorStream(string profileGuid);

        IObservable<OperationResult> Delete(DownloadRequest downloadRequest);
    }
}
