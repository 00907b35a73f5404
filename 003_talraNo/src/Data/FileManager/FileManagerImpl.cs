using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Recordings;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using DynamicData;
using ReactiveUI;
using System.ComponentModel;
using System.IO;
using System.Reactive.Linq;

namespace _talraNo.Data.FileManager;

/// <summary>
/// Tracks a recording's file state by combining a watch on its folder with the download queue, and
/// can enqueue, report failures and delete.
/// </summary>
public sealed class FileManagerImpl : IFileManager
{
    private readonly IDownloadManager _downloadManager;
    private readonly IMonitorFileSystemManager _monitorFileManager;
    private readonly IObservable<DownloadRecord> _failedDownloadRecordStream;

    public FileManagerImpl(IDownloadManager downloadManager, IMonitorFileSystemManager monitorFileManager)
    {
        _downloadManager = downloadManager;
        _monitorFileManager = monitorFileManager;

        _failedDownloadRecordStream = downloadManager.FailedDownloadStream;
        // An empty subscription is attached to the failed-download stream here;
        // GetDownloadingErrorStream filters this same stream per profile.
        _failedDownloadRecordStream.Subscribe();
    }

public IObservable<OperationResult<DownloadFileStatus>> GetFileStatusStream(DownloadRequest downloadRequest)
{
    ArgumentNullException.ThrowIfNull(downloadRequest);

    // The folder is created first when missing, since a path that does not exist cannot be
    // watched; a failure to create it ends in a failed result instead of a stream.
    return GetOrCreatePublicStorageFolderPath(downloadRequest).Then(publicStorageFolderPath =>
    {
        var downloadedFileStream = _monitorFileManager.GetMonitorStream(publicStorageFolderPath)
            .Watch(downloadRequest.LocalPath)
            .Select(change => change.Reason != DynamicData.ChangeReason.Remove)
            .StartWith(File.Exists(downloadRequest.LocalPath))
            .DistinctUntilChanged()
            .Select(fileExists => fileExists ? DownloadFileStatus.Downloaded : DownloadFileStatus.ReadyForDownloading);

        var downloadingFileStream = _downloadManager.DownloadsStream
            .Select(downloadRecords =>
                downloadRecords.SingleOrDefault(downloadRecord =>
                    downloadRecord.ProfileGuid == downloadRequest.ProfileGuid &&
                    downloadRecord.RelativeUrl == downloadRequest.RelativeUrl))
            .WhereNotNull()
            .Where(downloadRecord => downloadRecord.Status != DownloadStatus.Finished)
            .DistinctUntilChanged()
            .Select(MapToDownloadFileStatus);

        return downloadedFileStream
            .Merge(downloadingFileStream)
            .DistinctUntilChanged()
            .ToOperationResultWithValue();
    });
}

    public void RunDownloading(DownloadRequest downloadRequest)
    {
        ArgumentNullException.ThrowIfNull(downloadRequest);

        _downloadManager.EnqueueDownload(downloadRequest);
    }

    public OperationResult<(string, string)> GetPublicStorageFolderPath(DownloadRequest downloadRequest)
    {
        ArgumentNullException.ThrowIfNull(downloadRequest);

        return GetPublicStorageDirectoryPath(downloadRequest)
            .Map(publicStorageFolderPath => (publicStorageFolderPath, downloadRequest.Filename))
            .Then(downloadedFileInfo
                    => OperationResult<(string, string)>.Success(downloadedFileInfo));
    }

    public IObservable<Exception> GetDownloadingErrorStream(string profileGuid)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);

        return _failedDownloadRecordStream
            .Where(downloadRecord => downloadRecord.ProfileGuid == profileGuid && downloadRecord.Tag is RecordingDownloadTag)
            .Select(downloadRecord => downloadRecord.Error!);
    }

    public IObservable<OperationResult> Delete(DownloadRequest downloadRequest)
    {
        ArgumentNullException.ThrowIfNull(downloadRequest);

        return GetFileStatusStream(downloadRequest)
            .Take(1)
            .Select(fileStatusResult => fileStatusResult.Then(fileStatus => DeleteFile(fileStatus, downloadRequest)));
    }

    private static DownloadFileStatus MapToDownloadFileStatus(DownloadRecord downloadRecord)
    {
        return downloadRecord.Status switch
        {
            DownloadStatus.Scheduled or DownloadStatus.Downloading
                => DownloadFileStatus.Downloading,

            DownloadStatus.Cancelled
                => DownloadFileStatus.ReadyForDownloading,

            DownloadStatus.Finished => throw new InvalidOperationException("This status should have been filtered out, as it is handled by the file watcher."),

            DownloadStatus.Error => throw downloadRecord.Error.ThrowIfNull(),

            _ => throw new ArgumentOutOfRangeException(nameof(downloadRecord)),
        };
    }

    private static OperationResult DeleteFile(DownloadFileStatus fileStatus, DownloadRequest downloadRequest)
    {
        return OperationResult.ExecuteSafely(() =>
        {
            // Only a Downloaded file is deleted; a file still downloading or not yet fetched is
            // left alone and the result is still a success.
            if (fileStatus != DownloadFileStatus.Downloaded)
            {
                return;
            }

            File.Delete(downloadRequest.LocalPath);
        });
    }

    private OperationResult<string> GetOrCreatePublicStorageFolderPath(DownloadRequest downloadRequest)
    {
        return GetPublicStorageDirectoryPath(downloadRequest)
            .Then(result =>
            {
                return OperationResult<string>.ExecuteSafely(() =>
                {
                    if (Directory.Exists(result))
                    {
                        return result;
                    }

                    Directory.CreateDirectory(result);
                    return result;
                });
            });
    }

    private OperationResult<string> GetPublicStorageDirectoryPath(DownloadRequest downloadRequest)
    {
        return OperationResult<string>
            .ExecuteSafely(() =>
            {
                var publicStorageFolderPath = Path.GetDirectoryName(downloadRequest.LocalPath);
                return publicStorageFolderPath
                       ?? throw new InvalidEnumArgumentException(downloadRequest.LocalPath ?? "");
            });
    }
}
