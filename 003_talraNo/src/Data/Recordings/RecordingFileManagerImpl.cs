/*
 * Tracks and drives recording downloads, copying each finished file into a public storage folder
 * taken from the request's local path. RunDownloading pushes requests into a subject that feeds
 * one shared stream; that stream downloads through the download manager, copies the file and
 * replays the latest result. GetFileStatusStream checks status again whenever a result arrives for
 * the same profile and relative URL. A second shared stream reports download records that have
 * entered the error state, filtered per profile. Delete and DownloadAndFetchFileStorageFolderPath
 * each act on a single status snapshot.
 */
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using DynamicData;
using System;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace _talraNo.Data.Recordings;

public sealed class RecordingFileManagerImpl : IRecordingFileManager
{
    private readonly IDownloadManager _downloadManager;
    private readonly IPathProvider _pathProvider;
    private readonly IObservable<DownloadRecord> _failedDownloadRecordStream;
    private readonly IObservable<RecordingDownloadResult> _completedDownloadRequestStream;
    private readonly Subject<RecordingDownloadRequest> _downloadRequestSubject = new();

    public RecordingFileManagerImpl(IDownloadManager downloadManager, IPathProvider pathProvider)
    {
        _downloadManager = downloadManager;
        _pathProvider = pathProvider;
        // Subscribing here keeps both RefCount streams connected for the manager's lifetime.
        // Downloads therefore run, and Replay(1) keeps the last result, even when no caller is
        // subscribed.
        _failedDownloadRecordStream = GetFailedDownloadRecordStream();
        _failedDownloadRecordStream.Subscribe();
        _completedDownloadRequestStream = GetCompletedDownloadRequestStream();
        _completedDownloadRequestStream.Subscribe();
    }

    public IObservable<OperationResult<RecordingFileStatus>> GetFileStatusStream(RecordingDownloadRequest downloadRequest)
    {
        ArgumentNullException.ThrowIfNull(downloadRequest);

        // Matches results on both ProfileGuid and RelativeUrl. StartWith seeds the chain with the
        // request, so a status is emitted at once. SwitchMap drops the previous inner check
        // whenever a newer result arrives, and the final DistinctUntilChanged removes the repeat
        // caused by the replayed last result.
        return _completedDownloadRequestStream
           .Where(completedDownloadRequestResult => completedDownloadRequestResult.ProfileGuid == downloadRequest.ProfileGuid && completedDownloadRequestResult.RelativeUrl == downloadRequest.RelativeUrl)
           .Select(completedDownloadRequestStream => completedDownloadRequestStream.DownloadRequestResult)
           .StartWith(OperationResult<RecordingDownloadRequest>.Success(downloadRequest))
           .SwitchMap(downloadRequestResult => downloadRequestResult
               .Then(a => GetPublicStorageFilePath(a)
                   .Then(publicStorageFilePath =>
                   {
                       // A file already in the public folder counts as Downloaded without asking
                       // the download manager.
                       if (!File.Exists(publicStorageFilePath))
                       {
                           return _downloadManager
                               .GetDownloaded(downloadRequestResult.Value)
                               .SwitchMap(localStorageFilePath =>
                               {
                                   // With no local copy, status follows the matching download
                                   // record. SingleOrDefault throws if two records share the
                                   // profile and URL, and gives null when none match.
                                   if (localStorageFilePath == null)
                                   {
                                       return _downloadManager
                                           .DownloadsStream
                                           .Select(downloadRecords => downloadRecords.SingleOrDefault(downloadRecord => downloadRecord.ProfileGuid == downloadRequestResult.Value.ProfileGuid && downloadRecord.RelativeUrl == downloadRequestResult.Value.RelativeUrl))
                                           .DistinctUntilChanged()
                                           .Select(CreateDownloadingResult);
                                   }

                                   // A local copy exists but was never copied out. Reporting
                                   // ReadyForDownloading lets RunDownloading redo the copy.
                                   return Observable.Return(OperationResult<RecordingFileStatus>.Success(RecordingFileStatus.ReadyForDownloading));
                               });
                       }

                       return Observable.Return(OperationResult<RecordingFileStatus>.Success(RecordingFileStatus.Downloaded));
                   })))
           .DistinctUntilChanged();
    }

    public IObservable<OperationResult<RecordingFileStatus>> RunDownloading(RecordingDownloadRequest downloadRequest)
    {
        ArgumentNullException.ThrowIfNull(downloadRequest);

        // The request is pushed before the status stream is returned. A result produced before the
        // caller subscribes is still seen, because the completed stream is connected from
        // construction and replays its last item.
        _downloadRequestSubject.OnNext(downloadRequest);
        return GetFileStatusStream(downloadRequest);
    }

    public IObservable<OperationResult<(
        string folderPath,
        string fileName)>> DownloadAndFetchFileStorageFolderPath(RecordingDownloadRequest downloadRequest)
    {
        ArgumentNullException.ThrowIfNull(downloadRequest);

        // A failure to derive the folder ends the chain before any status check. When the file is
        // not yet Downloaded, this starts a download and waits for the first successful Downloaded
        // status. Failed and intermediate statuses are skipped rather than ending the stream.
        return GetDownloadedFileInfo(downloadRequest)
            .Then(downloadedFileInfo => GetFileStatusStream(downloadRequest)
                .Take(1)
                .SwitchMap(fileStatusResult => fileStatusResult
                    .Then(fileStatus =>
                        fileStatus != RecordingFileStatus.Downloaded
                            ? RunDownloading(downloadRequest)
                                .Where(a => a.IsSuccess() && a.Value == RecordingFileStatus.Downloaded)
                                .Take(1)
                                .Select(downloadingResult => downloadingResult
                                    .Map(() => downloadedFileInfo))
                            : Observable.Return(OperationResult<(string FileStorageFolderPath, string Filename)>.Success(downloadedFileInfo)))));
    }

    public IObservable<Exception> GetDownloadingErrorStream(string profileGuid)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);

        return _failedDownloadRecordStream
            .Where(downloadRecord => downloadRecord.ProfileGuid == profileGuid)
            .Select(downloadRecord => downloadRecord.Error);
    }

    public IObservable<OperationResult> Delete(RecordingDownloadRequest downloadRequest)
    {
        ArgumentNullException.ThrowIfNull(downloadRequest);

        // Takes one status snapshot; DeleteFile removes the public file only when that snapshot is
        // Downloaded.
        return GetFileStatusStream(downloadRequest)
            .Take(1)
            .Select(fileStatusResult => fileStatusResult
                .Then(fileStatus => DeleteFile(fileStatus, downloadRequest)));
    }

    /// <summary>
    /// Keys error records by the first element of Id and passes only changes with reason Add, so
    /// each failed record is reported when it is added. Replay(0) shares one subscription without
    /// replaying past errors.
    /// </summary>
    private IObservable<DownloadRecord> GetFailedDownloadRecordStream() => _downloadManager
        .DownloadsStream
        .Select(x => x.Where(v => v.Status == DownloadStatus.Error))
        .ToChangeSetStream(downloadRecord => downloadRecord.Id[0])
        .WhereReasonsAre(ChangeReason.Add)
        .SelectMany(change => change.SelectNotNull(a => a.Current))
        .Replay(0)
        .RefCount();

    /// <summary>
    /// SelectMany lets several requests download at once. A failure to derive the path or to copy
    /// is carried inside the result as a failed OperationResult, which keeps the subject's stream
    /// alive.
    /// </summary>
    private IObservable<RecordingDownloadResult> GetCompletedDownloadRequestStream() => _downloadRequestSubject
       .SelectMany(downloadRequest => _downloadManager
           .DownloadAndFetchFilePath(downloadRequest)
           .Select(localStorageFilePath => new RecordingDownloadResult(downloadRequest.ProfileGuid, downloadRequest.RelativeUrl, GetPublicStorageFilePath(downloadRequest)
               .Then(publicStorageFilePath => CopyFileToPublicStorageFolder(downloadRequest, localStorageFilePath, publicStorageFilePath)
                   .Map(() => downloadRequest)))))
       .Replay(1)
       .RefCount();

    /// <summary>
    /// Error records are turned into failures here, before MapToAcceptableFileStatus, which would
    /// throw on Error. A null record maps to ReadyForDownloading.
    /// </summary>
    private OperationResult<RecordingFileStatus> CreateDownloadingResult(DownloadRecord? downloadRecord)
    {
        if (downloadRecord?.Status == DownloadStatus.Error)
        {
            return OperationResult<RecordingFileStatus>.Failure(downloadRecord.Error);
        }

        return OperationResult<RecordingFileStatus>.Success(MapToAcceptableFileStatus(downloadRecord?.Status));
    }

    private static RecordingFileStatus MapToAcceptableFileStatus(DownloadStatus? downloadStatus) => downloadStatus switch
    {
        null or DownloadStatus.Cancelled => RecordingFileStatus.ReadyForDownloading,
        DownloadStatus.Scheduled or DownloadStatus.Downloading => RecordingFileStatus.Downloading,
        DownloadStatus.Finished => RecordingFileStatus.Downloaded,
        DownloadStatus.Error => throw new InvalidOperationException("The error status is not acceptable and should be handled separately."),
        _ => throw new ArgumentOutOfRangeException(nameof(downloadStatus))
    };

    private OperationResult<(string FileStorageFolderPath, string Filename)> GetDownloadedFileInfo(RecordingDownloadRequest downloadRequest) => GetPublicStorageFolderPath(downloadRequest)
        .Map(publicStorageFolderPath => (FileStorageFolderPath: publicStorageFolderPath, downloadRequest.Filename));

    /// <summary>
    /// A null local path or an existing public file returns success without copying. The existence
    /// check matters because File.Copy without overwrite throws when the target already exists, and
    /// CreateDirectory first makes sure the folder exists.
    /// </summary>
    private OperationResult CopyFileToPublicStorageFolder(RecordingDownloadRequest downloadRequest, string? localStorageFilePath, string publicStorageFilePath) =>
        GetPublicStorageFolderPath(downloadRequest)
            .Then(publicStorageFolderPath => OperationResult.ExecuteSafely(() =>
            {
                if (localStorageFilePath == null || File.Exists(publicStorageFilePath))
                {
                    return;
                }

                Directory.CreateDirectory(publicStorageFolderPath);
                File.Copy(localStorageFilePath, publicStorageFilePath);
            }));

    /// <summary>
    /// Any status other than Downloaded returns success without touching the disk.
    /// </summary>
    private OperationResult DeleteFile(RecordingFileStatus fileStatus, RecordingDownloadRequest downloadRequest) =>
        GetPublicStorageFilePath(downloadRequest)
            .Then(publicStorageFilePath => OperationResult.ExecuteSafely(() =>
            {
                if (fileStatus != RecordingFileStatus.Downloaded)
                {
                    return;
                }

                File.Delete(publicStorageFilePath);
            }));

    /// <summary>
    /// The request's local path is the path provider's recordings path (RecordingDownloadRequest.Create).
    /// </summary>
    private OperationResult<string> GetPublicStorageFolderPath(RecordingDownloadRequest downloadRequest) =>
        OperationResult<string>.ExecuteSafely(() => Path.GetDirectoryName(downloadRequest.LocalPath));

    /// <summary>
    /// The file name replaces the last segment of the local path. For example, LocalPath
    /// "/r/a/x.tmp" with Filename "rec.mp4" gives folder "/r/a" and file "/r/a/rec.mp4".
    /// </summary>
    private OperationResult<string> GetPublicStorageFilePath(RecordingDownloadRequest downloadRequest) => GetPublicStorageFolderPath(downloadRequest)
        .Map(publicStorageFolderPath => Path.Combine(publicStorageFolderPath, downloadRequest.Filename));
}
