/*
 * Builds the reactive state behind a recordings page for the active profile: a paged, filtered and
 * searchable list of recording items, and the handlers that item commands use for playback,
 * downloading, revealing files and deletion. Each stream starts from the active profile stream and
 * switches when it changes, so work for a previous profile is dropped. The selected filter, the
 * search text, a reload signal and a load-more counter drive page requests of 30 records each. A
 * confirmed deletion pushes the reload signal, so the list is fetched again from the first page.
 * Error messages and delete confirmations go through interactions handled on the main scheduler.
 */
using System;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive;
using System.Reactive.Subjects;
using System.Windows.Input;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;

namespace _talraNo.Data.Recordings.UI
{
    public sealed class RecordingsPageVm : ReactiveObject, IActivatableViewModel
    {
        private readonly ILogger _logger;
        private readonly IAsserts _asserts;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly ILocalizationService _localizationService;
        private readonly IExplorerService _explorerService;
        private readonly IProfileRegistry _profileRegistry;
        private readonly IMyPhoneManager _myPhoneManager;
        private readonly INavigationService _navigationService;
        private readonly IRecordingService _recordingService;
        private readonly IRecordingFileManager _recordingFileManager;
        private readonly IContactService _contactService;
        private readonly INameFormatService _nameFormatService;
        private readonly IUserPictureService _userPictureService;

        /// <summary>
        /// Combined with the filter and the search text, so each emission re-runs the request from
        /// page 0 with their current values.
        /// </summary>
        private readonly Subject<Unit> _reloadSubject = new();
        /// <summary>
        /// Each distinct value pushed here advances the page counter by one; a repeated equal value
        /// is ignored by DistinctUntilChanged.
        /// </summary>
        private readonly Subject<double> _loadMoreSubject = new();
        private readonly Interaction<string, Unit> _transcriptionDisplayingInteraction = new();
        /// <summary>
        /// Receives the recording id and returns whether the user confirmed its deletion.
        /// </summary>
        private readonly Interaction<int, bool> _itemDeletionInteraction = new();
        private readonly Interaction<string, Unit> _errorDisplayingInteraction = new();
        private readonly ReadOnlyObservableCollection<RecordingItem> _items;

        [Reactive] public string SearchText { get; set; } = string.Empty;
        public RecordingsSelectorVm RecordingsSelectorVm { get; }
        public ICommand RequestPlayback { get; }
        public ICommand Download { get; }
        public ICommand RevealInExplorer { get; }
        public ICommand MakeCall { get; }
        public ICommand CreateContact { get; }
        public ICommand ViewContact { get; }
        public ICommand EditContact { get; }
        public ICommand CopyNumber { get; }
        public ICommand ShowTranscription { get; }
        public ICommand Delete { get; }
        public ICommand LoadMore { get; }
        public IInteraction<string, Unit> TranscriptionDisplayingInteraction => _transcriptionDisplayingInteraction;
        public IInteraction<int, bool> ItemDeletionInteraction => _itemDeletionInteraction;
        public IInteraction<string, Unit> ErrorDisplayingInteraction => _errorDisplayingInteraction;
        public ReadOnlyObservableCollection<RecordingItem> Items => _items;
        public ViewModelActivator Activator { get; } = new();

        /// <summary>
        /// Emits true only when a profile is active and its MyInfo reports CanDeleteRecordings as
        /// true. A null MyInfo or no active profile yields false, and repeated equal values are
        /// suppressed.
        /// </summary>
        public IObservable<bool> GetIsDeletionAllowedStream()
        {
            return _profileRegistry.GetActiveProfileStream().SwitchMap(currentProfile =>
            {
                return currentProfile is not null
                    ? _myPhoneManager.MyInfoOrNullStream(currentProfile.GUID)
                        .Select(myInfo => myInfo?.CanDeleteRecordings == true).DistinctUntilChanged()
                    : Observable.Return(false);
            });
        }

        /// <summary>
        /// Switch drops the previous profile's stream when the active profile changes, and
        /// DisposeMany disposes each RecordingItem when it is removed or when the stream ends.
        /// </summary>
        private IObservable<IChangeSet<RecordingItem>> GetRecordingsChangeSetStream(
            RecordingsSelectorVm recordingsSelectorVm,
            CommunicationMenuFactory communicationMenuFactory)
        {
            return _profileRegistry.GetActiveProfileStream()
                .Select(currentProfile =>
                {
                    // With no profile, a single empty change set is emitted. Otherwise the page
                    // stream starts at 0 and counts distinct load-more values, so load-more values
                    // 0.8, 0.8, 0.9 give pages 0, 1, 2. The search text waits for 300 ms without
                    // changes on the main scheduler. The setting streams use Replay(1).RefCount,
                    // so every item gets the latest value through one shared upstream
                    // subscription.
                    return currentProfile is null
                        ? Observable.Return(new ChangeSet<RecordingItem>())
                        : CombineStreamsAndGetRecordingsStream(
                            currentProfile,
                            communicationMenuFactory,
                            _loadMoreSubject.DistinctUntilChanged()
                                .Scan(0, static (counter, _) => ++counter).StartWith(0).DistinctUntilChanged(),
                            recordingsSelectorVm.WhenValueChanged(self => self.SelectedFilter)
                                .WhereNotNull().Select(static item => item.Type).DistinctUntilChanged(),
                            this.WhenValueChanged(vm => vm.SearchText, true)
                                .Throttle(TimeSpan.FromMilliseconds(300), _schedulerProvider.Main, false)
                                .DistinctUntilChanged(),
                            _nameFormatService.IsFamilyNameFirstStream.Replay(1).RefCount(),
                            _contactService.CanModifyCompanyPhonebookStream(currentProfile.GUID).Replay(1).RefCount(),
                            GetIsDeletionAllowedStream().Replay(1).RefCount());
                })
                .Switch()
                .Do(_ =>
                {
                    _asserts.AssertMainThread();
                }, ex =>
                {
                    // The Do passes the error on, so it still ends the recordings stream; here it
                    // is also reported as a case that must not occur.
                    _asserts.NeverHappens(ex, "Main thread execution failed while requesting recordings.");
                })
                .DisposeMany();
        }

        /// <summary>
        /// Turns the request parameters into paged recording records and wraps each record as a
        /// RecordingItem bound to the given profile and shared setting streams.
        /// </summary>
        private IObservable<IChangeSet<RecordingItem>> CombineStreamsAndGetRecordingsStream(
            Profile currentProfile,
            CommunicationMenuFactory communicationMenuFactory,
            IObservable<int> pageStream,
            IObservable<RecordingType> filterStream,
            IObservable<string> searchTextStream,
            IObservable<bool> isFamilyFirstStream,
            IObservable<bool> canModifyCompanyPhonebookStream,
            IObservable<bool> isDeletionAllowedStream)
        {
            // CombineLatest waits for one value from each input, and StartWith on the reload
            // subject lets the first request go out once the filter and the search have emitted.
            // SwitchMap abandons the pages of the previous parameters. Its fresh subscription to
            // pageStream restarts the counter at 0, so a new filter, search or reload begins from
            // the first page.
            return filterStream.CombineLatest(
                        searchTextStream,
                        _reloadSubject.StartWith(Unit.Default),
                        static (recordingType, searchText, _) => (recordingType, searchText))
                    .SwitchMap(requestParams =>
                    {
                        // ConcatMap requests pages one after another in order. Page n asks for 30
                        // records from offset 30 × n, so page 2 starts at 60. A failed request is
                        // logged and becomes an empty page, which keeps the stream alive. The flag
                        // given to the page data is true only for page 0.
                        return pageStream.ConcatMap(pageNumber =>
                            _recordingService.GetPage(
                                    currentProfile.GUID,
                                    requestParams.recordingType,
                                    requestParams.searchText,
                                    30 * pageNumber,
                                    30)
                                .Do(recordingsRequestResult => recordingsRequestResult.OnFailure(error =>
                                {
                                    _logger.Error(error, "Failed to request the recordings.");
                                }))
                                .UnwrapSuccessfulOrDefault(
                                    response => new PageData<RecordingRecord>(pageNumber == 0, response.Records),
                                    new PageData<RecordingRecord>(pageNumber == 0, Array.Empty<RecordingRecord>())));
                    })
                .ToPaginatedChangeSetStream()
                .Transform(recording =>
                    new RecordingItem(
                        currentProfile,
                        recording,
                        communicationMenuFactory,
                        isFamilyFirstStream,
                        canModifyCompanyPhonebookStream,
                        isDeletionAllowedStream,
                        _localizationService,
                        _userPictureService,
                        _recordingFileManager));
        }

        /// <summary>
        /// Shows each download error for the active profile in turn, because ConcatMap waits until
        /// one message has been handled before showing the next. With no profile, a single Unit is
        /// emitted.
        /// </summary>
        private IObservable<Unit> GetDownloadingErrorStream()
        {
            return _profileRegistry.GetActiveProfileStream().SwitchMap(currentProfile =>
            {
                return currentProfile is not null
                    ? _recordingFileManager.GetDownloadingErrorStream(currentProfile.GUID).ConcatMap(error =>
                        _errorDisplayingInteraction.HandleOn(
                            GetDownloadingErrorMessage(error),
                            _schedulerProvider.Main))
                    : Observable.Return(Unit.Default);
            });
        }

        /// <summary>
        /// Sends the user to the dialer whenever the active profile's MyInfo says recordings cannot
        /// be seen.
        /// </summary>
        private IObservable<Unit> GetAccessValidationStream()
        {
            return _profileRegistry.GetActiveProfileStream().SwitchMap(currentProfile =>
            {
                return currentProfile is not null
                    ? _myPhoneManager.MyInfoOrNullStream(currentProfile.GUID).Do(myInfo =>
                    {
                        // The property pattern skips a null MyInfo, so missing info does not
                        // trigger navigation.
                        if (myInfo is { CanSeeRecordings: false })
                        {
                            _navigationService.NavigateToDialer();
                        }
                    }).Select(static _ => Unit.Default)
                    : Observable.Return(Unit.Default);
            });
        }

        /// <summary>
        /// HTTP failures get a message chosen from their code for the recordings context; any other
        /// error gets the generic unexpected-error text.
        /// </summary>
        private string GetDownloadingErrorMessage(Exception error)
        {
            return error is HttpException httpException
                ? HttpErrorCodeMessageHelper.GetDisplayMessage(
                    httpException.Code,
                    HttpRequestContext.Recordings,
                    _localizationService)
                : _localizationService.GetString("t_UnexpectedError/Text");
        }

        /// <summary>
        /// Only a recording whose IsArchived is exactly false requests playback; any other value
        /// completes at once with Unit.
        /// </summary>
        private IObservable<Unit> ProcessRequestPlaybackCommand(RecordingItem recording)
        {
            return recording.IsArchived != false
                ? Observable.Return(Unit.Default)
                : _recordingService.RequestPlayback(recording.ProfileInfo.Guid, recording.Id)
                    .SwitchMap(playbackRequestingResult =>
                    {
                        return playbackRequestingResult.OnFailure(error =>
                        {
                            _logger.Error(error, "Failed to request playback for the recording.");

                            // Server errors show their message to the user; other failures are
                            // only logged.
                            return error is ServerException
                                ? _errorDisplayingInteraction.HandleOn(error.Message, _schedulerProvider.Main)
                                : Observable.Return(Unit.Default);
                        });
                    });
        }

        /// <summary>
        /// Take(1) completes the command after the first value RunDownloading emits; later values
        /// are not observed.
        /// </summary>
        private IObservable<Unit> ProcessDownloadCommand(RecordingItem recording)
        {
            return _recordingFileManager.RunDownloading(recording.ToDownloadRequest()).Take(1)
                .Select(static _ => Unit.Default);
        }

        /// <summary>
        /// Downloads the recording, then opens its folder with the file selected. A failure at
        /// either step is logged, and the command still ends with Unit.
        /// </summary>
        private IObservable<Unit> ProcessRevealInExplorerCommand(RecordingItem recording)
        {
            return _recordingFileManager.DownloadAndFetchFileStorageFolderPath(recording.ToDownloadRequest())
                .Do(downloadedFileInfoResult =>
                {
                    downloadedFileInfoResult
                        .OnFailure(error =>
                        {
                            _logger.Error(error, "Failed to download the recording and fetch its file path.");
                        })
                        .OnSuccess(downloadedFileInfo =>
                        {
                            _explorerService
                                .OpenFolderAndSelectFile(downloadedFileInfo.folderPath, downloadedFileInfo.filePath)
                                .OnFailure(error =>
                                {
                                    _logger.Error(error, "Failed to reveal the recording's file in the explorer.");
                                });
                        });
                })
                .Select(static _ => Unit.Default);
        }

        /// <summary>
        /// Asks for confirmation with the recording id; declining ends with Unit and deletes
        /// nothing.
        /// </summary>
        private IObservable<Unit> ProcessDeleteCommand(RecordingItem recording)
        {
            return _itemDeletionInteraction.HandleOn(recording.Id, _schedulerProvider.Main)
                .SwitchMap(isDeletionConfirmed =>
                {
                    return isDeletionConfirmed
                        ? _recordingService.Delete(recording.ProfileInfo, recording.Id, recording.StartDate)
                            .Do(deletionResult =>
                            {
                                deletionResult.OnFailure(error =>
                                {
                                    _logger.Error(error, "Failed to delete the recording");
                                });

                                // Reload is pushed whether or not the deletion succeeded, so the
                                // list is requested again from page 0 with the current filter and
                                // search.
                                _reloadSubject.OnNext(Unit.Default);
                            })
                            .Select(static _ => Unit.Default)
                        : Observable.Return(Unit.Default);
                });
        }
    }
}
