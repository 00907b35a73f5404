/*
 * Tracks file downloads per profile and relative URL, limits how many run at once, and publishes a
 * snapshot of every item after each change. Requests from EnqueueDownload and profile changes from
 * the registry are merged into one stream and handled one after another on the main thread. Each
 * handler updates _allItems and then pushes a fresh DownloadRecord list onto _recordsSubj, which
 * DownloadAndFetchFilePath and FailedDownloadStream watch. Each DownloadItem reports status
 * changes back through OnItemStatusChange, which starts waiting items when slots free up.
 */
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentication;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using DynamicData;
using Serilog;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Windows.Storage;

namespace _talraNo.Data.Network.Downloads
{
    public partial class DownloadManagerImpl : IDownloadManager
    {
        /// <summary>
        /// Cap on items in Downloading status. StartOrSchedule and OnItemStatusChange count
        /// Downloading items against it, and an item over the cap is left unstarted until a later
        /// status change frees a slot.
        /// </summary>
        private const int MAX_ACTIVE_DOWNLOADS = 20;

        private readonly Subject<Request> _actionsSubj = new();
        private readonly IMyPhoneManager _myPhoneManager;
        /// <summary>
        /// Keyed by (profile guid, relative url), so repeated requests for the same file share one
        /// DownloadItem, which gathers every request id through Attach.
        /// </summary>
        private readonly Dictionary<(string, string), DownloadItem> _allItems = [];
        /// <summary>
        /// A BehaviorSubject, so each new subscriber first receives the current snapshot, which
        /// starts as an empty list.
        /// </summary>
        private readonly BehaviorSubject<ReadOnlyList<DownloadRecord>> _recordsSubj = new(ReadOnlyList<DownloadRecord>.Empty);
        private readonly IMyPhoneHttpClient _myPhoneHttpClient;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IAsserts _asserts;
        private readonly ILoggerFactory _loggerFactory;
        private readonly ILogger _log;
        private readonly IPathProvider _pathProvider;
        private readonly IProfileSettingsService _profileSettingsService;
        private readonly ITokenService _tokenService;

        public IObservable<DownloadRecord> FailedDownloadStream { get; }

        /// <summary>
        /// RemoveIdleItems drops items whose Finished time is older than this. It runs only from
        /// StartOrSchedule, so stale items stay until the next request arrives.
        /// </summary>
        private static readonly TimeSpan REMOVE_ITEM_TIMEOUT = TimeSpan.FromSeconds(30);

        public DownloadManagerImpl(IMyPhoneManager myPhoneManager, IProfileRegistry profileRegistry,
            ISchedulerProvider schedulerProvider, IMyPhoneHttpClient myPhoneHttpClient, ILoggerFactory loggerFactory,
            IAsserts asserts, IPathProvider pathProvider, IProfileSettingsService profileSettingsService, ITokenService tokenService)
        {
            _myPhoneManager = myPhoneManager;
            _schedulerProvider = schedulerProvider;
            _asserts = asserts;
            _loggerFactory = loggerFactory;
            _myPhoneHttpClient = myPhoneHttpClient;
            _pathProvider = pathProvider;
            _profileSettingsService = profileSettingsService;
            _tokenService = tokenService;

            _log = loggerFactory.Get<DownloadManagerImpl>();
            
            // Filters each snapshot down to Error records and keys them by their first request id.
            // Only Add changes pass, so a record is emitted once, when it first enters the error
            // set, not on every later snapshot. Publish().RefCount() shares one upstream
            // subscription among all observers.
            FailedDownloadStream = _recordsSubj
                .Select(x => x.Where(v=> v.Status == DownloadStatus.Error))
                .ToChangeSetStream(x => x.Id[0], null)
                .WhereReasonsAre(DynamicData.ChangeReason.Add)
                .SelectMany(change => change.SelectNotNull(a => a.Current))
                .Publish().RefCount();

            IObservable<IEvent> profileChangesStream = CreateProfileChangeEventStream(profileRegistry);

            // ConcatMap subscribes to the next command only after the previous command's
            // observable completes, so async handlers never interleave while changing _allItems.
            // Each outcome goes through ToResult and is logged.
            _actionsSubj.Merge(profileChangesStream)
                .ConcatMap(newEvent =>
                {
                    _asserts.AssertMainThread();

                    IObservable<System.Reactive.Unit> commandStream;

                    switch (newEvent)
                    {
                        case Request request:
                            commandStream = AddDownloadItemAsync(request).ToObservable();
                            break;
                        case ProfileEvent profileEvent:
                            commandStream = ProcessProfileChange(profileEvent);
                            break;
                        default:
                            throw new Exception("Unknown event");
                    }

                    return commandStream
                        .ToResult()
                        .Do(result => _log.LogCmdResult(newEvent, result, "Command", false));
                })
                .Subscribe();
        }


        /// <summary>
        /// Returns the path at once if the file is already on disk. Otherwise it reuses any record
        /// for the same profile and URL: it waits while that record is pending, and takes its path
        /// if it finished with a file on disk. Only when no usable record exists does it enqueue a
        /// new request and follow the record that carries the new id. It emits a single value,
        /// which is null when the download completes without a file.
        /// </summary>
        public IObservable<string> DownloadAndFetchFilePath(DownloadRequest downloadRequest)
        {
            ArgumentNullException.ThrowIfNull(downloadRequest);

            if (File.Exists(downloadRequest.LocalPath))
                return Observable.Return(downloadRequest.LocalPath);

            return GetOngoingDownloadingProgressStream(downloadRequest)
                .SwitchMap(localStorageFilePath =>
                {
                    // A non-null path means an earlier finished download is reused. Null means
                    // there is no record, or the record ended without a usable file, so a new
                    // request is queued.
                    if (localStorageFilePath != null)
                        return Observable.Return(new DownloadingResult(localStorageFilePath, true));

                    // The new id shows up in a record only after the command pipeline handles the
                    // request. Until then SingleOrDefault finds nothing, IsCompleted is false, and
                    // the snapshot is filtered out.
                    var downloadRequestId = EnqueueDownload(downloadRequest);
                    return _recordsSubj.Select(downloadRecords =>
                    {
                        var foundItem = downloadRecords.SingleOrDefault(download => download.Id.Any(id => id == downloadRequestId));
                        return new DownloadingResult(foundItem?.LocalFileAbsolutePath, foundItem?.Status.IsCompleted() ?? false);
                    });
                })
                .Where(downloadingResult => downloadingResult.IsCompleted)
                .Select(downloadingResult =>
                {
                    // A completed record can still lack a file, either because its path is null or
                    // because the file was deleted, and subscribers then receive null.
                    if (downloadingResult.LocalFileAbsolutePath == null || !File.Exists(downloadingResult.LocalFileAbsolutePath))
                        return null;

                    return downloadingResult.LocalFileAbsolutePath;
                })
                .Take(1);
        }

        /// <summary>
        /// The local file when it is on disk, else null; starts no download.
        /// </summary>
        public IObservable<string> GetDownloaded(DownloadRequest downloadRequest)
        {
            ArgumentNullException.ThrowIfNull(downloadRequest);
            return Observable.Return(File.Exists(downloadRequest.LocalPath) ? downloadRequest.LocalPath : null);
        }

        /// <summary>
        /// For an existing key, attaches the new request id and restarts the item only when
        /// ShouldRestartAsync says so, then publishes. Otherwise it makes sure the target directory
        /// exists, opens it as a StorageFolder and registers a new item.
        /// </summary>
        private async Task AddDownloadItemAsync(Request request)
        {
            _asserts.AssertMainThread();

            if (_allItems.TryGetValue((request.DownloadRequest.ProfileGuid, request.DownloadRequest.RelativeUrl), out var existingDownloadItem))
            {
                existingDownloadItem.Attach(request.Id);

                if (await ShouldRestartAsync(existingDownloadItem))
                {
                    existingDownloadItem.Reset(false);
                    StartOrSchedule(existingDownloadItem);
                }

                NotifyItemsChange();
                return;
            }

            string localFileName = Path.GetFileName(request.DownloadRequest.LocalPath);
            string? localDirectoryPath = Path.GetDirectoryName(request.DownloadRequest.LocalPath);

            // GetDirectoryName returns null for a root path, and then the request is dropped
            // without creating a record.
            if (localDirectoryPath == null)
                return;

            // Directory.CreateDirectory also creates any missing parent directories.
            StorageFolder parentFolder = Directory.Exists(localDirectoryPath)
                ? await StorageFolder.GetFolderFromPathAsync(localDirectoryPath)
                : await StorageFolder.GetFolderFromPathAsync(Directory.CreateDirectory(localDirectoryPath).FullName);

            var downloadItem = new DownloadItem(_myPhoneManager, _asserts, _loggerFactory, _tokenService, _myPhoneHttpClient, _schedulerProvider,
                OnItemStatusChange, request.Id, request.DownloadRequest.ProfileGuid, request.DownloadRequest.RelativeUrl,
                parentFolder, localFileName, request.DownloadRequest.Secure, request.DownloadRequest.EndpointType,
                request.DownloadRequest.Tag);

            if (_allItems.ContainsKey((downloadItem.ProfileGuid, downloadItem.RelativeUrl)))
                throw new Exception("Duplicated download key exception. Key already exists.");

            _allItems.Add((downloadItem.ProfileGuid, downloadItem.RelativeUrl), downloadItem);
            StartOrSchedule(downloadItem);
        }

        /// <summary>
        /// Error and Cancelled items always restart. A Finished item restarts when it has no local
        /// file or the file no longer exists on disk. Items in any other status keep running as
        /// they are.
        /// </summary>
        private static async Task<bool> ShouldRestartAsync(DownloadItem existingDownloadItem)
        {
            if (existingDownloadItem.Status is DownloadStatus.Error or DownloadStatus.Cancelled)
                return true;

            if (existingDownloadItem.Status == DownloadStatus.Finished)
            {
                if (existingDownloadItem.LocalFile == null)
                    return true;

                return !await existingDownloadItem.LocalFile.ExistsAsync();
            }

            return false;
        }

        /// <summary>
        /// The new item is counted while it is not yet Downloading. With 19 items downloading it
        /// starts and makes 20; with 20 it is left for OnItemStatusChange to start later.
        /// </summary>
        private void StartOrSchedule(DownloadItem downloadItem)
        {
            if (_allItems.Values.Count(item => item.Status == DownloadStatus.Downloading) < MAX_ACTIVE_DOWNLOADS)
                downloadItem.Start();

            RemoveIdleItems();
            NotifyItemsChange();
        }

        /// <summary>
        /// Uses local DateTime.Now. For example, an item that finished 31 seconds ago is removed,
        /// while one that finished 29 seconds ago stays.
        /// </summary>
        private void RemoveIdleItems()
        {
            RemoveItems(keyValueEntry => keyValueEntry.Value.Finished.HasValue
                                         && DateTime.Now - keyValueEntry.Value.Finished > REMOVE_ITEM_TIMEOUT);
        }

        /// <summary>
        /// Every item of the affected profile is disposed, whether the profile was deactivated or
        /// removed. Only for Removed are the downloads folder deleted and the entries dropped, so
        /// items of a deactivated profile stay in the dictionary and in later snapshots. If
        /// deleting the folder fails, the error is logged and the entries are removed anyway.
        /// </summary>
        private IObservable<System.Reactive.Unit> ProcessProfileChange(ProfileEvent profileEvent)
        {
            _log.Verbose("Process profile changes {@ProfileChanges}", profileEvent);

            return Observable.FromAsync(async () =>
            {
                _asserts.AssertMainThread();

                foreach (var (eventType, profileGuid) in profileEvent.ProfileChanges)
                {
                    foreach (DownloadItem profileDownloadItem in _allItems.Values.Where(item => item.ProfileGuid == profileGuid))
                    {
                        profileDownloadItem.Dispose();
                    }

                    if (eventType == ProfileEvent.EventType.Removed)
                    {
                        try
                        {
                            await DeleteProfileDownloadsFolderAsync(profileGuid);
                        }
                        catch (Exception e)
                        {
                            _log.Error(e, "Failed to delete profile folder {ProfileGuid}", profileGuid);
                        }

                        RemoveProfileItems(profileGuid);
                    }
                }

                NotifyItemsChange();
            });
        }

        private void RemoveProfileItems(string profileGuid)
        {
            RemoveItems(keyValueEntry => keyValueEntry.Value.ProfileGuid == profileGuid);
        }

        IObservable<ReadOnlyList<DownloadRecord>> IDownloadManager.DownloadsStream => _recordsSubj;

        /// <summary>
        /// Static, so ids are shared by all instances and never repeat in the process. Numbering
        /// starts at 1.
        /// </summary>
        private static int _idCounter = 1;

        /// <summary>
        /// Returns the id before any item exists. The item is created or joined only when the
        /// pipeline handles the request, so callers find the result by looking for this id in
        /// DownloadsStream.
        /// </summary>
        public int EnqueueDownload(DownloadRequest downloadRequest)
        {
            var id = _idCounter++;
            _actionsSubj.OnNext(new Request(id, downloadRequest));
            return id;
        }

        /// <summary>
        /// Resets the whole item whenever any of its ids matches, which also cancels other requests
        /// attached to the same item. No snapshot is pushed here directly.
        /// </summary>
        public void CancelDownloads(IEnumerable<int> recordIds)
        {
            _asserts.AssertMainThread();

            foreach (var item in _allItems.Values.Where(item => item.Id.Any(itemId => recordIds.Contains(itemId))))
            {
                item.Reset(true);
            }
        }

        /// <summary>
        /// The lookup happens at call time: when there is no item yet, the result is a single null,
        /// and an item added later is not reflected.
        /// </summary>
        public IObservable<DownloadProgress?> GetProgress(string profileGuid, string relativeUrl)
        {
            ArgumentNullException.ThrowIfNull(relativeUrl);

            if (!_allItems.TryGetValue((profileGuid, relativeUrl), out var downloadItem))
            {
                return Observable.Return<DownloadProgress?>(null);
            }

            return downloadItem.ProgressStream;
        }


        /// <summary>
        /// When an item moves into Downloading, only the snapshot is refreshed. Any other status
        /// may have freed a slot, so the oldest Scheduled items by schedule time fill the free
        /// slots. For example, 17 downloading gives 3 free slots, so the three earliest scheduled
        /// items start.
        /// </summary>
        private void OnItemStatusChange(DownloadItem item)
        {
            if (item.Status == DownloadStatus.Downloading)
            {
                NotifyItemsChange();
                return;
            }

            var activeItemsNumber = _allItems.Values.Count(d => d.Status == DownloadStatus.Downloading);
            var freeSlots = MAX_ACTIVE_DOWNLOADS - activeItemsNumber;

            if (freeSlots > 0)
            {
                foreach (var downloadItem in _allItems.Values.Where(e => e.Status == DownloadStatus.Scheduled)
                             .OrderBy(f => f.Scheduled)
                             .Take(freeSlots)
                         )
                {
                    downloadItem.Start();
                }
            }

            NotifyItemsChange();
        }

        private void NotifyItemsChange()
        {
            _asserts.AssertMainThread();

            // The list follows dictionary enumeration order; no sorting is applied.
            ReadOnlyList<DownloadRecord> sorted = _allItems.Values
                .Select(item => new DownloadRecord(item.Id, item.ProfileGuid, item.RelativeUrl, item.LocalFile?.Path,
                    item.Status, item.Error, item.Tag))
                .ToReadOnlyList();

            // The summary string is built only when Verbose logging is on, which avoids the
            // formatting work otherwise.
            if (_log.IsEnabled(LogEventLevel.Verbose))
            {
                var msg = _allItems.Values.Select(item => $"[{item.RelativeUrl} - {item.Status}]").JoinToString(", ");
                _log.Verbose("{DownloadItemsNumber} download items {DownloadItems}", _allItems.Count, msg);
            }

            _recordsSubj.OnNext(sorted);
        }

        /// <summary>
        /// Deletes the profile's downloads folder permanently, and does nothing when the path does
        /// not exist.
        /// </summary>
        private async Task DeleteProfileDownloadsFolderAsync(string profileGuid)
        {
            var profileDownloadsFolderPath = await _pathProvider.GetProfileDownloadsDirPathAsync(profileGuid, false);

            if (Path.Exists(profileDownloadsFolderPath))
            {
                var downloadsFolder = await StorageFolder.GetFolderFromPathAsync(profileDownloadsFolderPath);
                await downloadsFolder.DeleteAsync(StorageDeleteOption.PermanentDelete);
            }
        }

        /// <summary>
        /// Compares each profile list with the one before it. GUIDs present before but not now
        /// become Removed. The previously active profile becomes Deactivated when it is no longer
        /// the active one, including when no profile is active, unless it was removed. Example:
        /// before [A active, B] and now [B active] gives only Removed A; before [A active, B] and
        /// now [A, B active] gives Deactivated A.
        /// </summary>
        private static IObservable<IEvent> CreateProfileChangeEventStream(IProfileRegistry profileRegistry)
        {
            return profileRegistry.GetProfilesStream()
                .PrevAndCurrent()
                .SelectNotNull<Tuple<ReadOnlyList<Profile>, ReadOnlyList<Profile>>, IEvent>(prev2curr =>
                {
                    var (prev, curr) = prev2curr;
                    // Lazy creates the list only when a change is found, and IsValueCreated then
                    // tells whether there is anything to emit. A null result is dropped by
                    // SelectNotNull.
                    var profileChanges = new Lazy<List<(ProfileEvent.EventType, string profileGuid)>>();

                    // This is a deferred query, so it is evaluated again by Any, by AddRange and
                    // by None.
                    var removedProfiles = prev.Select(p => p.Guid).Except(curr.Select(p => p.Guid));

                    if (removedProfiles.Any())
                    {
                        profileChanges.Value.AddRange(
                            removedProfiles.Select(profileGuid =>
                                new ValueTuple<ProfileEvent.EventType, string>(ProfileEvent.EventType.Removed, profileGuid)));
                    }

                    Profile? prevActive = prev.FirstOrDefault(p => p.IsActive);

                    if (prevActive != null)
                    {
                        Profile? currActive = curr.FirstOrDefault(p => p.IsActive);

                        if (prevActive.Guid != currActive?.Guid && removedProfiles.None(profileGuid => profileGuid == prevActive.Guid))
                        {
                            profileChanges.Value.Add((ProfileEvent.EventType.Deactivated, prevActive.Guid));
                        }
                    }

                    return profileChanges.IsValueCreated ? new ProfileEvent(profileChanges.Value) : null;
                });
        }

        /// <summary>
        /// Emits null right away when no record matches or the record ended without a file on disk.
        /// It skips snapshots while the record is pending, and emits the path once the record is
        /// Finished with an existing file. Because _recordsSubj is a BehaviorSubject, the current
        /// snapshot is checked first.
        /// </summary>
        private IObservable<string> GetOngoingDownloadingProgressStream(DownloadRequest downloadRequest)
        {
            return _recordsSubj
                .Select(downloadRecords =>
                {
                    // SingleOrDefault would throw on two matching records, and the dictionary key
                    // prevents that.
                    var foundItem = downloadRecords.SingleOrDefault(downloadRecord =>
                        downloadRecord.RelativeUrl == downloadRequest.RelativeUrl &&
                        downloadRecord.ProfileGuid == downloadRequest.ProfileGuid);

                    if (foundItem == null)
                        return new DownloadingResult(null, true);

                    if (foundItem.Status.IsPending())
                        return new DownloadingResult(null, false);

                    if (foundItem.Status == DownloadStatus.Finished && foundItem.LocalFileAbsolutePath != null && File.Exists(foundItem.LocalFileAbsolutePath))
                        return new DownloadingResult(foundItem.LocalFileAbsolutePath, true);

                    return new DownloadingResult(null, true);
                })
                .Where(downloadingResult => downloadingResult.IsCompleted)
                .Select(downloadingResult => downloadingResult.LocalFileAbsolutePath)
                .Take(1);
        }

        private void RemoveItems(Func<KeyValuePair<(string, string), DownloadItem>, bool> predicate)
        {
            foreach (var key in _allItems.Where(predicate).Select(keyValueEntry => keyValueEntry.Key))
            {
                _allItems.Remove(key);
            }
        }

        private interface IEvent
        {
        }

        /// <summary>
        /// IsCompleted false means the caller keeps waiting for a later snapshot.
        /// </summary>
        private sealed record DownloadingResult(string? LocalFileAbsolutePath, bool IsCompleted);

        private sealed record Request(int Id, DownloadRequest DownloadRequest) : IEvent;

        /// <summary>
        /// One registry update can produce several changes, such as a removal together with a
        /// deactivation, and they are handled as a single command.
        /// </summary>
        private sealed record ProfileEvent(IEnumerable<(ProfileEvent.EventType eventType, string profileGuid)> ProfileChanges)
            : IEvent
        {
            public enum EventType
            {
                Deactivated,
                Removed
            }
        }

    }
}
