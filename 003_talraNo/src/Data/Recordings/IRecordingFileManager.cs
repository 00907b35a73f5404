/*
 * Declares the recording file lifecycle for a RecordingDownloadRequest. It covers status and
 * downloading as OperationResult streams of RecordingFileStatus, a download that yields folder and
 * file name, per-profile error streams, and deletion.
 */
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.Recordings;

public interface IRecordingFileManager
{
    IObservable<OperationResult<RecordingFileStatus>> GetFileStatusStream(RecordingDownloadRequest downloadRequest);
    IObservable<OperationResult<RecordingFileStatus>> RunDownloading(RecordingDownloadRequest downloadRequest);
    IObservable<OperationResult<(string folderPath, string fileName)>> DownloadAndFetchFileStorageFolderPath(
        RecordingDownloadRequest downloadRequest);
    IObservable<Exception?> GetDownloadingErrorStream(string profileGuid);
    IObservable<OperationResult> Delete(RecordingDownloadRequest downloadRequest);
}
