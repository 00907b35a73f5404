/*
 * Downloads voicemail files into a per-profile folder and reports each file's state as
 * Downloading, Downloaded or NotDownloaded. A download resolves a connected session, builds a
 * get-file request, writes the returned bytes to disk and emits the saved path. Active downloads
 * live in a shared subject of immutable sets. A guard adds a request to that set while its stream
 * is subscribed and removes it on disposal. State monitoring combines that set with a directory
 * watcher, which is cached for one folder path at a time and shared among subscribers.
 */
using System.Collections.Immutable;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.MyPhone;
using MyPhone.Notifications.Extensions;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using DynamicData;
using MyPhone.Notifications;
using Windows.Storage;

namespace _talraNo.Data.Voicemail;

public sealed class VoicemailFileManagerImpl : IVoicemailFileManager, IDisposable
{
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IPathProvider _pathProvider;
    private readonly ISchedulerProvider _schedulerProvider;
    /// <summary>
    /// Cached watcher for a single directory path; asking for a different path replaces it, so at
    /// most one folder's observer is kept here.
    /// </summary>
    private (string Path, IObservable<IObservableCache<string, string>> Observable)? _monitor;
    private readonly CompositeDisposable _subscriptions = new();
    /// <summary>
    /// Requests whose download stream is currently subscribed; each change publishes a new
    /// immutable set, so subscribers always see a complete snapshot.
    /// </summary>
    private readonly BehaviorSubject<ImmutableHashSet<VoicemailDownloadRequest>> _downloadingSubj = new(ImmutableHashSet.Create<VoicemailDownloadRequest>());

    public VoicemailFileManagerImpl(IMyPhoneManager myPhoneManager,
        IProfileRegistry profileRegistry, IPathProvider pathProvider, ISchedulerProvider schedulerProvider)
    {
        _myPhoneManager = myPhoneManager;
        _profileRegistry = profileRegistry;
        _pathProvider = pathProvider;
        _schedulerProvider = schedulerProvider;
    }

    public IObservable<OperationResult<string>> RunDownload(VoicemailDownloadRequest downloadRequest)
    {
        // Defer runs the duplicate check at each subscription, not when RunDownload is called, so
        // two subscriptions to the same request see each other's guard.
        return Observable.Defer(() =>
        {
            if (_downloadingSubj.Value.Contains(downloadRequest))
            {
                return Observable.Return(
                    OperationResult<string>.Failure(new LocalizedException("t_ShortcutAlreadyUsed/Text",
                        "Attempt to start a second downloading stream of the same file")));
            }

            // Using creates the guard on subscription and disposes it when the last subscriber
            // leaves, so the request is listed in the downloading set exactly while the shared
            // stream is live.
            var streamResult = Observable.Using(() => new Guard<VoicemailDownloadRequest>(_downloadingSubj, downloadRequest),
                    guard => _myPhoneManager
                        .ConnectedSessionOrErrorStream(downloadRequest.ProfileGuid)
                        .ToOperationResultWithValue()
                        .SwitchMap(sessionResult => sessionResult.Then(s =>
                        {
                            var request = GetVoicemailFileRequest(s, downloadRequest);
                            return  DownloadVoicemailFile(s, downloadRequest.FileName, request);
                        }))).Replay(1).RefCount();

            // This internal subscription starts the download at once and keeps it running if the
            // caller unsubscribes; errors end it quietly, and it lives until the manager is
            // disposed.
            streamResult.OnErrorComplete().Subscribe().DisposeWith(_subscriptions);
            return streamResult;
        });
    }

    public IObservable<VMailFileState> MonitorFileStateStream(string profileGuid, string fileName)
    {
        return GetPublicStorageFolderPath(profileGuid)
            .SwitchMap(dirPathResult => dirPathResult.Then(dirPath =>
            {
                var filePath = Path.Combine(dirPath, fileName);
                // Downloads are matched by file name only, so a download of the same name under
                // any profile counts as Downloading.
                var downloadState = _downloadingSubj.Select(downloads =>
                    downloads.FirstOrDefault(d => d.FileName == fileName));

                // Watch narrows the directory cache to the key filePath; a removal maps to null,
                // and StartWith(null) gives CombineLatest a first value before the watcher reports
                // anything.
                var downloadedState = GetMonitorStream(dirPath).Watch(filePath)
                    .Select(x =>  x.Reason == ChangeReason.Remove ? null : x.Current)
                    .StartWith(default(string?));

                // Downloading wins over file presence: an active download with an existing file
                // yields Downloading, no download with a null or empty path yields NotDownloaded,
                // and otherwise Downloaded with the file path.
                return downloadState.CombineLatest(downloadedState,
                    (download, path) => OperationResult<VMailFileState>.Success(
                        new VMailFileState(path ?? string.Empty, download != null
                            ? DownloadStatus.Downloading
                            : string.IsNullOrEmpty(path)
                                ? DownloadStatus.NotDownloaded
                                : DownloadStatus.Downloaded)));
            }))
            .ToPureObservable()
            .DistinctUntilChanged();
    }

    public void Dispose()
    {
        _subscriptions.Dispose();
    }

    private IObservable<IChangeSet<string, string>> GetMonitorStream(string dirPath)
    {
        return Observable.Defer(() =>
        {
            if (_monitor is null || _monitor.Value.Path != dirPath)
            {
                _monitor = (dirPath, FileUtils.GetDirObserver(dirPath, _schedulerProvider.Main).Replay(1).RefCount());
            }

            // Each cache emitted by the watcher is connected in turn, and SwitchMap drops the
            // previous cache's changes.
            return _monitor.Value.Observable.SwitchMap(x => x.Connect());
        });
    }

    private IObservable<OperationResult<string>> DownloadVoicemailFile(IMyPhoneSession session,
        string filename, RequestGetFile request)
    {
        return session.PerformRequest(request.ToGm())
            .ToOperationResultWithValue()
            .SwitchMap(responseResult =>
                responseResult.Then(response =>
                {
                    // A response with no FileResult ends as a failure; otherwise the folder path
                    // is resolved and the bytes are written on the main scheduler.
                    return response.FileResult == null
                        ? Observable.Return(OperationResult<string>.Failure(new InvalidDataException("Unexpected response from server - FileResult is missing")))
                        : GetPublicStorageFolderPath(session.ProfileGuid)
                            .SwitchMap(publicDirectoryPathResult =>
                                publicDirectoryPathResult.Then(publicDirectoryPath =>
                                    Observable.FromAsync(
                                        () => WriteBitesAsync(response.FileResult.Content,
                                            publicDirectoryPath, filename),_schedulerProvider.Main)));
                }));
    }

    /// <summary>
    /// Creates the folder if needed and overwrites any file with the same name; any exception along
    /// the way becomes a Failure, never a thrown error.
    /// </summary>
    private static async Task<OperationResult<string>> WriteBitesAsync(byte[] bytes,
        string publicDirectoryPath, string fileName)
    {
        try
        {
            if (!Directory.Exists(publicDirectoryPath))
            {
                Directory.CreateDirectory(publicDirectoryPath);
            }

            var folder = await StorageFolder.GetFolderFromPathAsync(publicDirectoryPath);
            var storageFile = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);
            await FileIO.WriteBytesAsync(storageFile, bytes);
            return OperationResult<string>.Success(storageFile.Path);
        }
        catch (Exception ex)
        {
            return OperationResult<string>.Failure(ex);
        }
    }

    private static RequestGetFile GetVoicemailFileRequest(IMyPhoneSession session,
        VoicemailDownloadRequest downloadRequest)
    {
        var request = new RequestGetFile
        {
            Folder = UsersFolder.VoiceMailFolder
        };

        // Sessions that support fetching by id get the record id; the rest are asked by file name.
        if (session.Capabilities.RequestGetFileById)
        {
            request.ItemId = downloadRequest.Id;
        }
        else
        {
            request.FileName = downloadRequest.FileName;
        }

        return request;
    }

    private IObservable<OperationResult<string>> GetPublicStorageFolderPath(string profileGuid)
    {
        // The folder comes from the profile with profileGuid. Take(1) fixes it at subscribe time,
        // so a later change of the profile does not move the folder.
        return _profileRegistry
            .GetProfilesStream()
            .Take(1)
            .Select(profiles => profiles.FirstOrDefault(profile => profile.Guid == profileGuid))
            .Select(currentProfile =>
            {
                // A profile guid with no matching profile fails here, and no folder is computed.
                if (currentProfile is null)
                    return OperationResult<(string Domain, string Number)>
                        .Failure(new Exception("Profile is not defined"));

                // The first non-empty domain is used; for domains ["", "a"] the folder is built
                // from "a", and a profile with no non-empty domain fails.
                var domain = currentProfile.Domains.FirstOrDefault(x => !string.IsNullOrEmpty(x));
                if (domain is null)
                    return OperationResult<(string Domain, string Number)>.Failure(
                        new Exception("Domain is not defined"));

                return OperationResult<(string Domain, string Number)>.Success((domain, currentProfile.Number));
            })
            .Select(filePathParametersResult => filePathParametersResult.Then(filePathParameters =>
            {
                return _pathProvider
                    .GetVMailDownloadsPath(filePathParameters.Number, filePathParameters.Domain)
                    .Then(dirPath =>
                    {
                        try
                        {
                            // The folder is created here so that both monitoring and writing can
                            // rely on it existing; an IO error is returned as a Failure.
                            if (!Directory.Exists(dirPath))
                            {
                                Directory.CreateDirectory(dirPath);
                            }

                            return OperationResult<string>.Success(dirPath);
                        }
                        catch (Exception ex)
                        {
                            return OperationResult<string>.Failure(ex);
                        }
                    });
            }));
    }
}

/// <summary>
/// Lists an item in a shared set for the lifetime of the guard: the constructor publishes the set
/// with the item added, and Dispose publishes it with the item removed.
/// </summary>
internal sealed class Guard<T> : IDisposable
{
    private readonly BehaviorSubject<ImmutableHashSet<T>> _observableSet;
    private readonly T _item;

    public Guard(BehaviorSubject<ImmutableHashSet<T>> observableSet, T item)
    {
        _observableSet = observableSet;
        _item = item;
        observableSet.OnNext(observableSet.Value.Add(item));
    }

    public void Dispose()
    {
        _observableSet.OnNext(_observableSet.Value.Remove(_item));
    }
}
