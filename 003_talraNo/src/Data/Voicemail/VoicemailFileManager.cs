/*
 * Downloads voicemail files from a phone-system session into a per-profile folder and reports each
 * file's status. RunDownload records each active request in a shared set held by a
 * BehaviorSubject, through FlowGuard, and uses that set to refuse a second download of an equal
 * request. GetFileStatusStream combines that set with a file-system monitor to report Downloading,
 * Downloaded or ReadyForDownloading. GetPublicStorageFolderPath resolves and creates the target
 * folder from the profile, and DownloadVoicemailFile fetches the file and writes its bytes there.
 * Failures are mostly returned as failed OperationResult values.
 */
using System;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using _talraNo.Data.FileManager;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using DynamicData;
using MyPhone;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace _talraNo.Data.Voicemail;

public sealed class VoicemailFileManagerImpl : IVoicemailFileManager, IDisposable
{
    private readonly CompositeDisposable _subscriptions = new();

    /// <summary>
    /// Holds the requests whose download is in progress. It starts empty, and each new set is
    /// pushed with OnNext, so status streams see every change. Duplicate detection uses the request
    /// type's own equality.
    /// </summary>
    private readonly BehaviorSubject<ImmutableHashSet<VoicemailDownloadRequest>> _downloadingSubj =
        new(ImmutableHashSet<VoicemailDownloadRequest>.Empty);
    
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IPathProvider _pathProvider;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IMonitorFileSystemManager _monitorFileManager;

    public VoicemailFileManagerImpl(
        IMyPhoneManager myPhoneManager,
        IProfileRegistry profileRegistry,
        IPathProvider pathProvider,
        ISchedulerProvider schedulerProvider,
        IMonitorFileSystemManager monitorFileManager)
    {
        _myPhoneManager = myPhoneManager;
        _profileRegistry = profileRegistry;
        _pathProvider = pathProvider;
        _schedulerProvider = schedulerProvider;
        _monitorFileManager = monitorFileManager;
    }
    
    public IObservable<OperationResult<string>> RunDownload(VoicemailDownloadRequest downloadRequest)
    {
        // Defer runs the duplicate check at each subscription, not when RunDownload is called. If
        // an equal request is already in the set, the caller gets one failure result and no second
        // download starts.
        return Observable.Defer(() =>
        {
            if (_downloadingSubj.Value.Contains(downloadRequest))
            {
                return Observable.Return(OperationResult<string>.Failure(
                    new LocalizedException("t_ShortcutAlreadyUsed/Text",
                        "Attempt to start a second downloading stream of the same file")));
            }

            // Using creates the FlowGuard when the shared stream is first subscribed and disposes
            // it when that stream ends or is unsubscribed, so the request stays in the set only
            // while the download runs. Replay(1).RefCount shares one download among all
            // subscribers and replays the latest result to late ones.
            var stream = Observable.Using(() =>
                    {
                        return new FlowGuard<VoicemailDownloadRequest>(_downloadingSubj, downloadRequest);
                    }, (guard) =>
                    {
                        return _myPhoneManager.ConnectedSessionOrErrorStream(downloadRequest.ProfileGuid)
                            .ToOperationResultWithValue()
                            .SwitchMap(sessionResult =>
                            {
                                return sessionResult.Then(s =>
                                {
                                    // Whether the file is requested by id or by name depends on
                                    // the session's capabilities.
                                    var request = GetVoicemailFileRequest(s, downloadRequest);
                                    return DownloadVoicemailFile(s, downloadRequest.FileName, request);
                                });
                            });
                    })
                .Replay(1)
                .RefCount();

            // This subscription connects the shared stream before the caller subscribes, so the
            // guard is already in the set. It keeps the download running if the caller
            // unsubscribes early. OnErrorComplete hides errors from this subscription only, and
            // the subscription is held until Dispose.
            _subscriptions.Add(stream.OnErrorComplete().Subscribe());
            return stream;
        });
    }
    
    public IObservable<OperationResult<DownloadFileStatus>> GetFileStatusStream(string profileGuid,
        string fileName)
    {
        return GetPublicStorageFolderPath(profileGuid)
            .SwitchMap(dirPathResult =>
            {
                return dirPathResult.Then<string, DownloadFileStatus>(dirPath =>
                {
                    var filePath = Path.Combine(dirPath, fileName);
                    // Any watched change other than Remove counts as the file being present.
                    // StartWith seeds the first value from disk. For example, if the file is
                    // missing at first, the stream emits ReadyForDownloading, and a later Add
                    // change emits Downloaded.
                    var currentStatusStream =
                        _monitorFileManager.GetMonitorStream(dirPath)
                            .Watch(filePath)!
                            .Select(change => change.Reason != DynamicData.ChangeReason.Remove)
                            .StartWith(File.Exists(filePath))
                            .DistinctUntilChanged()
                            .Select(fileExists => fileExists
                                ? DownloadFileStatus.Downloaded
                                : DownloadFileStatus.ReadyForDownloading);

                    // This matches by file name only. When a matching request leaves the set the
                    // status is taken again from the file on disk.
                    var downloadsStatusStream = _downloadingSubj.Select(downloads => downloads
                            .FirstOrDefault(d => d.FileName == fileName))
                        .Select(download => download != null)
                        .DistinctUntilChanged()
                        .Select(downloading => downloading
                            ? DownloadFileStatus.Downloading
                            : File.Exists(filePath)
                                ? DownloadFileStatus.Downloaded
                                : DownloadFileStatus.ReadyForDownloading);

                    // DistinctUntilChanged drops repeats across both sources. For example, after a
                    // write the monitor may emit Downloaded, and then removing the guard emits
                    // Downloaded again, which is suppressed.
                    var stream = currentStatusStream.Merge(downloadsStatusStream)
                        .DistinctUntilChanged();

                    return stream.ToOperationResultWithValue();
                });
            });
    }

    public IObservable<OperationResult<string>> GetPublicStorageFolderPath(string profileGuid)
    {
        // Take(1) resolves the path once, from the profile with profileGuid as it is at
        // subscription time, and then completes.
        return _profileRegistry.GetProfilesStream()
            .Take(1)
            .Select(profiles => profiles.FirstOrDefault(profile => profile.Guid == profileGuid))
            .Select(currentProfile =>
            {
                if (currentProfile == null)
                {
                    return OperationResult<(string, string)>.Failure(new Exception("Profile is not defined"));
                }

                // Only the first non-null, non-empty domain is used. The tuple is (domain,
                // number), and both values are passed to GetVMailDownloadsPath in reverse order.
                var domain = currentProfile.Domains.FirstOrDefault(x => !string.IsNullOrEmpty(x));
                if (domain == null)
                {
                    return OperationResult<(string, string)>.Failure(new Exception("Domain is not defined"));
                }

                return OperationResult<(string, string)>.Success((domain, currentProfile.Number));
            })
            .Select(filePathParametersResult =>
            {
                return filePathParametersResult.Then(filePathParameters =>
                {
                    return _pathProvider.GetVMailDownloadsPath(filePathParameters.Item2, filePathParameters.Item1)
                        .Then(dirPath =>
                        {
                            try
                            {
                                // Failures while creating the folder, such as an invalid path or
                                // denied access, are returned as failure results rather than as
                                // stream errors.
                                if (!Directory.Exists(dirPath))
                                {
                                    Directory.CreateDirectory(dirPath);
                                }

                                return OperationResult<string>.Success(dirPath);
                            }
                            catch (Exception e)
                            {
                                return OperationResult<string>.Failure(e);
                            }
                        });
                });
            });
    }

    /// <summary>
    /// Disposing ends the internal subscriptions. A download that no caller is still subscribed to
    /// is then torn down, and its guard leaves the set.
    /// </summary>
    public void Dispose()
    {
        _subscriptions.Dispose();
    }

    private IObservable<OperationResult<string>> DownloadVoicemailFile(
        IMyPhoneSession session,
        string filename,
        RequestGetFile request)
    {
        return session.PerformRequest(request.ToGm())
            .ToOperationResultWithValue()
            .SwitchMap(responseResult =>
            {
                return responseResult.Then(response =>
                {
                    // A response without FileResult becomes a failure result, so nothing is
                    // written.
                    if (response.FileResult == null)
                    {
                        return Observable.Return(OperationResult<string>.Failure(
                            new InvalidDataException("Unexpected response from server - FileResult is missing")));
                    }

                    // The folder is resolved again from the session's profile after the response
                    // arrives, so the profile list is read at that moment.
                    return GetPublicStorageFolderPath(session.ProfileGuid)
                        .SwitchMap(publicDirectoryPathResult =>
                        {
                            return publicDirectoryPathResult.Then(publicDirectoryPath =>
                            {
                                // The write runs as a single asynchronous step on the Main
                                // scheduler. Its result, success with the path or failure, is the
                                // last value of the download stream.
                                return Observable.FromAsync(async () =>
                                {
                                    return await WriteBitesAsync(response.FileResult.Content, publicDirectoryPath,
                                        filename);
                                }, _schedulerProvider.Main);
                            });
                        });
                });
            });
    }

    /// <summary>
    /// Creates the folder again if it was removed after resolution, then writes the whole byte
    /// array. File.WriteAllBytesAsync replaces any existing file with the same name. Returns the
    /// full path, and any exception becomes a failure result.
    /// </summary>
    private static async Task<OperationResult<string>> WriteBitesAsync(byte[] bytes, string publicDirectoryPath,
        string fileName)
    {
        try
        {
            if (!Directory.Exists(publicDirectoryPath))
            {
                Directory.CreateDirectory(publicDirectoryPath);
            }

            var filePath = Path.Combine(publicDirectoryPath, fileName);
            await File.WriteAllBytesAsync(filePath, bytes);
            return OperationResult<string>.Success(filePath);
        }
        catch (Exception ex)
        {
            return OperationResult<string>.Failure(ex);
        }
    }

    private static RequestGetFile GetVoicemailFileRequest(IMyPhoneSession session,
        VoicemailDownloadRequest downloadRequest)
    {
        // The folder is always the voicemail folder. Exactly one of ItemId or FileName is set,
        // depending on the capability flag.
        var request = new RequestGetFile()
        {
            Folder = UsersFolder.VoiceMailFolder
        };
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
}

/// <summary>
/// Adds an item to a shared immutable set on construction and removes it on Dispose, publishing the
/// resulting set each time.
/// </summary>
sealed class FlowGuard<T>: IDisposable
{
    private readonly BehaviorSubject<ImmutableHashSet<T>> _observableSet;
    private readonly T _item;
    
    public FlowGuard(BehaviorSubject<ImmutableHashSet<T>> observableSet, T item)
    {
        _observableSet = observableSet;
        _item = item;
        // The new set is pushed even when the item was already present and Add returned an
        // unchanged set.
        _observableSet.OnNext(observableSet.Value.Add(item));
    }

    public void Dispose()
    {
        _observableSet.OnNext(_observableSet.Value.Remove(_item));
    }
}
