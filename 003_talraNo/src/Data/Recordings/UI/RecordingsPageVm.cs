/*
 * Backs the recordings page: it keeps a paged, filtered and searchable list of recording items for
 * the active profile, and it offers commands for playback, download, transcription, deletion and
 * contact actions. The list pipeline starts from the active profile and its session capabilities.
 * It then combines the selector's filter, the throttled search text and a reload signal, and
 * requests pages of 30 records as LoadMore fires. Transcriptions, delete confirmations and errors
 * reach the view through interactions that the view must handle. All streams are built in the
 * constructor but are subscribed only while the page is activated.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.FileManager;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using MyPhone.Notifications;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Recordings.UI;

public sealed class RecordingsPageVm : BaseReactiveActivatableVm
{
    private readonly ILocalizationService _localizationService;
    private readonly IExplorerService _explorerService;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly INavigationService _navigationService;
    private readonly IRecordingService _recordingService;
    private readonly IFileManager _fileManager;
    private readonly IContactService _contactService;
    private readonly INameFormatService _nameFormatService;
    private readonly IUserPictureService _userPictureService;
    private readonly IExtensionsService _extensionsService;
    private readonly IPathProvider _pathProvider;

    /// <summary>
    /// Fires after a successful delete. It is combined into the query parameters, so each emission
    /// starts the current query again from page 0.
    /// </summary>
    private readonly Subject<Unit> _reloadSubject = new();
    /// <summary>
    /// Each LoadMore emission moves the page counter forward by one. The counter is rebuilt for
    /// every new query, so it starts again at 0 after a filter, search or reload change.
    /// </summary>
    private readonly Subject<Unit> _loadMoreSubject = new();

    /// <summary>
    /// Each interaction is raised on the main scheduler and waits for the view's result. The
    /// transcription and error interactions carry the text to display.
    /// </summary>
    private readonly Interaction<string, InteractionResult> _transcriptionDisplayingInteraction = new();
    private readonly Interaction<Unit, InteractionResult> _itemDeletionInteraction = new();
    private readonly Interaction<string, InteractionResult> _errorDisplayingInteraction = new();

    /// <summary>
    /// Filled by Bind on the list pipeline. It changes only while that pipeline is subscribed,
    /// which happens during activation.
    /// </summary>
    private readonly ReadOnlyObservableCollection<RecordingItem> _items;

    [Reactive] public string SearchText { get; set; } = string.Empty;

    public RecordingsSelectorVm RecordingsSelectorVm { get; }

    public ICommand RequestPlayback { get; }
    public ICommand Download { get; }
    public ICommand RevealInExplorer { get; }
    public ICommand CreateChat { get; }
    public ICommand CreateContact { get; }
    public ICommand ViewContact { get; }
    public ICommand EditContact { get; }
    public ICommand CopyNumber { get; }
    public ICommand ShowTranscription { get; }
    public ICommand Delete { get; }
    public ICommand LoadMore { get; }

    public IInteraction<string, InteractionResult> TranscriptionDisplayingInteraction =>
        _transcriptionDisplayingInteraction;

    public IInteraction<Unit, InteractionResult> ItemDeletionInteraction => _itemDeletionInteraction;
    public IInteraction<string, InteractionResult> ErrorDisplayingInteraction => _errorDisplayingInteraction;
    public ReadOnlyObservableCollection<RecordingItem> Items => _items;

    public ExtensionActionsVm ExtensionActionsVm { get; }

    /// <summary>
    /// With no profile GUID, or while no session is connected, both flags are false. Otherwise they
    /// mirror the connected session's capabilities and update whenever the session changes.
    /// </summary>
    private IObservable<(bool CanRequestTranscriptions, bool CanUseDetailedItemTemplate)> GetCapabilitiesStream(
        string? profileGuid
    ) => profileGuid != null
        ? _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
            .Select(session => (
                session?.Capabilities.CanRequestTranscriptions ?? false,
                session?.Capabilities.CanUseDetailedItemTemplate ?? false)
            )
        : Observable.Return((CanRequestTranscriptions: false, CanUseDetailedItemTemplate: false));

    /// <summary>
    /// When the session cannot request transcriptions, the item's own summary is shown, or an empty
    /// string if there is none. Otherwise the server is asked, with a logging callback and the
    /// localized server-error text passed to the unwrap helper.
    /// </summary>
    private IObservable<string> GetTranscription(RecordingItem item, bool canRequestTranscriptions) =>
        canRequestTranscriptions
            ? _recordingService.GetTranscription(item.ProfileInfo.Guid, item.Id)
                .UnwrapSuccessfulOrDefault(ex =>
                {
                    Logger.Error(ex, "Failed to get transcription for recording with ID = {Id}.", item.Id);
                }, _localizationService.GetString("t_ServerInternalError/Text")
                )
            : Observable.Return(item.Summary ?? string.Empty);

    /// <summary>
    /// Follows the active profile. It yields true only while that profile's MyInfo is present and
    /// allows deleting recordings, so a null MyInfo counts as not allowed.
    /// </summary>
    private IObservable<bool> GetIsDeletionAllowedStream() =>
        _profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(currentProfileGuid =>
                currentProfileGuid != null
                    ? _myPhoneManager.MyInfoOrNullStream(currentProfileGuid)
                        .Select(myInfo => myInfo is { CanDeleteRecordings: true })
                        .DistinctUntilChanged()
                    : Observable.Return(false)
            );

    /// <summary>
    /// The profile is compared only by GUID and voicemail number. Changes to other profile fields
    /// do not rebuild the list, because only those two values are handed on to the items.
    /// </summary>
    private IObservable<IChangeSet<RecordingItem>> GetRecordingsChangeSetStream(
        RecordingsSelectorVm recordingsSelectorVm,
        CommunicationMenuFactory communicationMenuFactory
    ) => _profileRegistry.GetActiveProfileStream()
        .DistinctUntilChanged(p => (p?.Guid, p?.VoicemailNumber))
        .SwitchMap(currentProfile => currentProfile != null
            ? GetCapabilitiesStream(currentProfile.Guid)
                .Select(capabilities => (CurrentProfile: currentProfile, capabilities.CanRequestTranscriptions,
                    capabilities.CanUseDetailedItemTemplate))
            : Observable.Return((CurrentProfile: (Profile?)null, CanRequestTranscriptions: false,
                CanUseDetailedItemTemplate: false))
        )
        .Select(combinedParams =>
        {
            // With no active profile, an empty change set is emitted in place of a query.
            if (combinedParams.CurrentProfile == null)
            {
                return Observable.Return(new ChangeSet<RecordingItem>());
            }

            // Emits 0 at once, then 1, 2, 3 on each LoadMore. For example, the third LoadMore
            // gives page 3, which asks for offset 90 and 30 records.
            var pageStream = _loadMoreSubject.Scan(0, (counter, _) => ++counter).StartWith(0);
            // A null filter is skipped, so no query runs until the selector has a filter.
            var filterStream = recordingsSelectorVm.WhenValueChanged(vm => vm.SelectedFilter)
                .WhereNotNull()
                .Select(item => item.Type)
                .DistinctUntilChanged();
            // A burst of typing within 300 ms on the main scheduler produces one search. An
            // unchanged value after throttling does not start a new query.
            var searchTextStream = this.WhenValueChanged(vm => vm.SearchText)
                .Throttle(TimeSpan.FromMilliseconds(300), SchedulerProvider.Main)
                .DistinctUntilChanged();
            // These per-item streams are shared through Replay(1).RefCount(). All items use one
            // upstream subscription, and items created later get the latest value straight away.
            var isFamilyFirstStream = _nameFormatService.IsFamilyNameFirstStream.Replay(1).RefCount();
            var canModifyCompanyPhonebookStream = _contactService.CanModifyCompanyPhonebookStream(
                    combinedParams.CurrentProfile.Guid)
                .Replay(1)
                .RefCount();
            var isDeletionAllowedStream = GetIsDeletionAllowedStream().Replay(1).RefCount();

            // Runs once for each profile-and-capability combination. Switching to a new
            // combination replaces the previous query stream.
            return CombineStreamsAndGetRecordingsStream(
                combinedParams.CurrentProfile,
                combinedParams.CanRequestTranscriptions,
                combinedParams.CanUseDetailedItemTemplate,
                communicationMenuFactory,
                pageStream,
                filterStream,
                searchTextStream,
                isFamilyFirstStream,
                canModifyCompanyPhonebookStream,
                isDeletionAllowedStream,
                combinedParams.CurrentProfile.VoicemailNumber
            );
        })
        .SwitchChangeSet()
        .Do(_ => { Asserts.AssertMainThread(); },
            ex => { Asserts.NeverHappens(ex, "Main thread execution failed while requesting recordings."); }
        )
        .DisposeMany();

    /// <summary>
    /// CombineLatest waits until the filter, the search text and the reload signal have each
    /// emitted. The reload signal is primed with StartWith so it never holds up the first query.
    /// SwitchMap drops in-flight pages of an outdated query. ConcatMap requests pages one after
    /// another in order, so a LoadMore that arrives during a request is queued. A failed page
    /// request is logged and becomes an empty page. The first-page flag is true only for page 0.
    /// </summary>
    private IObservable<IChangeSet<RecordingItem>> CombineStreamsAndGetRecordingsStream(
        Profile currentProfile,
        bool canRequestTranscriptions,
        bool canUseDetailedItemTemplate,
        CommunicationMenuFactory communicationMenuFactory,
        IObservable<int> pageStream,
        IObservable<RecordingType> filterStream,
        IObservable<string> searchTextStream,
        IObservable<bool> isFamilyFirstStream,
        IObservable<bool> canModifyCompanyPhonebookStream,
        IObservable<bool> isDeletionAllowedStream,
        string vmailMenuNumber
    ) => filterStream
        .CombineLatest(
            searchTextStream,
            _reloadSubject.StartWith(Unit.Default),
            (recordingType, searchText, _) => (recordingType, searchText)
        )
        .SwitchMap(requestParams => pageStream
            .ConcatMap(pageNumber =>
                _recordingService.GetPage(currentProfile.Guid, requestParams.recordingType, requestParams.searchText,
                        30 * pageNumber, 30
                    )
                    .UnwrapSuccessfulOrDefault(
                        ex => Logger.Error(ex, "Failed to request the recordings."),
                        response => new PageData<RecordingRecord>(
                            pageNumber == 0,
                            response.Records
                        ),
                        new PageData<RecordingRecord>(
                            pageNumber == 0,
                            Array.Empty<RecordingRecord>()
                        ))
            )
        )
        .ToPaginatedChangeSetStream()
        .Transform(recording => new RecordingItem(
            currentProfile,
            recording,
            canRequestTranscriptions,
            canUseDetailedItemTemplate,
            vmailMenuNumber,
            communicationMenuFactory,
            isFamilyFirstStream,
            canModifyCompanyPhonebookStream,
            isDeletionAllowedStream,
            Logger,
            _localizationService,
            _userPictureService,
            _fileManager,
            _extensionsService,
            _pathProvider
        ));

    /// <summary>
    /// Commands take the clicked RecordingItem as their parameter, except LoadMore. The page-level
    /// streams are built here but are not subscribed until activation.
    /// </summary>
    public RecordingsPageVm(
        IRecordingService recordingService,
        ICreateChatService createChatService,
        IContactService contactService,
        IExplorerService explorerService,
        ILocalizationService localizationService,
        IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager,
        INavigationService navigationService,
        ISchedulerProvider schedulerProvider,
        IFileManager fileManager,
        INameFormatService nameFormatService,
        IUserPictureService userPictureService,
        CommunicationMenuFactory communicationMenuFactory,
        RecordingsSelectorVm recordingsSelectorVm,
        IExtensionsService extensionsService,
        IPathProvider pathProvider,
        IClipboard clipboard,
        ExtensionActionsVm extensionActionsVm,
        ILoggerFactory loggerFactory,
        IAsserts asserts
    ) : base(schedulerProvider, loggerFactory.Get<RecordingsPageVm>(), asserts)
    {
        RecordingsSelectorVm = recordingsSelectorVm;
        _recordingService = recordingService;
        _explorerService = explorerService;
        _localizationService = localizationService;
        _profileRegistry = profileRegistry;
        _myPhoneManager = myPhoneManager;
        _navigationService = navigationService;
        _fileManager = fileManager;
        _contactService = contactService;
        _nameFormatService = nameFormatService;
        _userPictureService = userPictureService;
        _extensionsService = extensionsService;
        _pathProvider = pathProvider;

        // Playback runs through an observable so the command stays busy until the request, and any
        // error dialog, completes.
        RequestPlayback = ReactiveCommand.CreateFromObservable<RecordingItem, Unit>(ProcessRequestPlaybackCommand);
        Download = ReactiveCommand.Create<RecordingItem>(ProcessDownloadCommand);
        RevealInExplorer = ReactiveCommand.Create<RecordingItem>(ProcessRevealInExplorerCommand);
        // The chat type is Extension when the item's contact has extension info, and Mobile
        // otherwise. Errors are logged and end the observable without an error, so the command
        // keeps working.
        CreateChat = ReactiveCommand.CreateFromObservable<RecordingItem, Unit>(item =>
            createChatService.CreateChat(new CreateChatParameters(item.ProfileInfo.Guid, new ChatParty(item.Number), item.Contact?.ExtensionInfo != null ? CommunicationType.Extension : CommunicationType.Mobile))
                    .OnErrorComplete(e => { Logger.Error(e, "Failed to create a chat conversation from recordings."); })
        );
        // Opens the edit-contact page for the item's number and profile, the same navigation as
        // EditContact.
        CreateContact = ReactiveCommand.Create<RecordingItem>(item =>
            { navigationService.NavigateToEditContactPage(item.ProfileInfo.Guid, item.Number); }
        );
        ViewContact = ReactiveCommand.Create<RecordingItem>(item =>
            { navigationService.NavigateToContactPage(item.Contact); }
        );
        EditContact = ReactiveCommand.Create<RecordingItem>(item =>
            { navigationService.NavigateToEditContactPage(item.ProfileInfo.Guid, item.Number); }
        );
        CopyNumber = ReactiveCommand.Create<RecordingItem>(item => { clipboard.SetTextAsync(item.Number); });
        // Take(1) reads the current capabilities only once. A later capability change therefore
        // does not fetch or show the transcription a second time.
        ShowTranscription = ReactiveCommand.CreateFromObservable<RecordingItem, InteractionResult>(item =>
            GetCapabilitiesStream(item.ProfileInfo.Guid)
                .Take(1)
                .SwitchMap(capabilities => GetTranscription(item, capabilities.CanRequestTranscriptions))
                .SwitchMap(transcriptionOrErrorMessage =>
                    _transcriptionDisplayingInteraction.HandleOn(transcriptionOrErrorMessage, SchedulerProvider.Main)
                )
        );
        // Deletion asks the view for confirmation before it calls the service.
        Delete = ReactiveCommand.CreateFromObservable<RecordingItem, Unit>(ProcessDeleteCommand);
        LoadMore = ReactiveCommand.Create(() => _loadMoreSubject.OnNext(Unit.Default));
        ExtensionActionsVm = extensionActionsVm;

        // Bind fills _items each time the pipeline emits. The stream must still be subscribed for
        // any loading to happen.
        var recordingsChangeSetStream = GetRecordingsChangeSetStream(recordingsSelectorVm, communicationMenuFactory).Bind(out _items);
        var downloadingErrorStream = GetDownloadingErrorStream();
        var accessValidationStream = GetAccessValidationStream();

        // Each subscription is disposed on deactivation, which cancels pending page requests and
        // stops the error and access handling while the page is hidden.
        this.WhenActivated(subscriptions =>
        {
            recordingsChangeSetStream.Subscribe().DisposeWith(subscriptions);
            downloadingErrorStream.Subscribe().DisposeWith(subscriptions);
            accessValidationStream.Subscribe().DisposeWith(subscriptions);
        });
    }

    /// <summary>
    /// Each download error for the active profile becomes a dialog. ConcatMap shows the dialogs one
    /// at a time, in order, instead of overlapping. With no active profile, a single Unit is
    /// emitted.
    /// </summary>
    private IObservable<Unit> GetDownloadingErrorStream() =>
        _profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(currentProfileGuid => currentProfileGuid == null
                ? Observable.Return(Unit.Default)
                : _fileManager.GetDownloadingErrorStream(currentProfileGuid)
                    .ConcatMap(error => _errorDisplayingInteraction
                            .HandleOn(GetDownloadingErrorMessage(error), SchedulerProvider.Main)
                            .SelectUnit()
                    )
            );

    /// <summary>
    /// Navigates to the dialer whenever the active profile's MyInfo reports that recordings may not
    /// be seen. A null MyInfo is ignored, so the page stays open until the info is known.
    /// </summary>
    private IObservable<Unit> GetAccessValidationStream() =>
        _profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(currentProfileGuid => currentProfileGuid == null
                ? Observable.Return(Unit.Default)
                : _myPhoneManager.MyInfoOrNullStream(currentProfileGuid)
                    .Do(myInfo =>
                        {
                            if (myInfo != null && !myInfo.CanSeeRecordings)
                            {
                                _navigationService.NavigateToDialer();
                            }
                        }
                    )
                    .SelectUnit()
            );

    /// <summary>
    /// When GetCause finds an HttpException, its code is mapped to a message for the recordings
    /// context. Any other error gets the generic unexpected-error text.
    /// </summary>
    private string GetDownloadingErrorMessage(Exception error)
    {
        var httpException = error.GetCause<HttpException>();

        return httpException == null
            ? _localizationService.GetString("t_UnexpectedError/Text")
            : HttpErrorCodeMessageHelper.GetDisplayMessage(
                httpException.Code,
                HttpRequestContext.Recordings,
                _localizationService
            );
    }

    /// <summary>
    /// Archived recordings do nothing. For the others, a failure is logged, and only a
    /// ServerException shows its message to the user. Other failures end with Unit and show no
    /// dialog.
    /// </summary>
    private IObservable<Unit> ProcessRequestPlaybackCommand(RecordingItem recording) =>
        !recording.IsArchived
            ? _recordingService.RequestPlayback(recording.ProfileInfo.Guid, recording.Id)
                .SwitchMap(playbackRequestingResult => playbackRequestingResult
                    .OnFailure(ex =>
                        {
                            Logger.Error(ex, "Failed to request playback for the recording.");

                            return ex is ServerException
                                ? _errorDisplayingInteraction.HandleOn(ex.Message, SchedulerProvider.Main)
                                    .SelectUnit()
                                : Observable.Return(Unit.Default);
                        }
                    )
                )
            : Observable.Return(Unit.Default);

    /// <summary>
    /// Starts a download through the file manager with a request built from the item and the path
    /// provider. No result is awaited here.
    /// </summary>
    private void ProcessDownloadCommand(
        RecordingItem recording
    ) => _fileManager.RunDownloading(recording.ToDownloadRequest(_pathProvider));

    /// <summary>
    /// Resolves where the recording's file lives in public storage, and on success opens the
    /// explorer with that file selected. Failures at either step are logged but not shown to the
    /// user.
    /// </summary>
    private void ProcessRevealInExplorerCommand(
        RecordingItem recording
    ) => _fileManager.GetPublicStorageFolderPath(recording.ToDownloadRequest(_pathProvider))
        .OnFailure(ex => { Logger.Error(ex, "Failed to get the recordings' public folder path."); })
        .OnFailure(ex => { Logger.Error(ex, "Failed to download the recording and fetch its file path."); })
        .OnSuccess(downloadedFileInfo =>
        {
            _explorerService.OpenFolderAndSelectFile(
                    downloadedFileInfo.MediaPath,
                    downloadedFileInfo.FileName
                )
                .OnFailure(ex => { Logger.Error(ex, "Failed to reveal the recording's file in the explorer."); });
        });

    /// <summary>
    /// Switches from the confirmation result to the delete call. A declined confirmation ends with
    /// Unit, and the service is not called.
    /// </summary>
    private IObservable<Unit> ProcessDeleteCommand(RecordingItem recording) =>
        _itemDeletionInteraction.HandleOn(Unit.Default, SchedulerProvider.Main)
            .SwitchMap(interactionResult =>
            {
                if (!interactionResult.IsConfirmed)
                {
                    return Observable.Return(Unit.Default);
                }

                // After the delete call emits, the reload signal restarts the current query from
                // page 0, so the list reflects the deletion.
                return _recordingService.Delete(recording.ProfileInfo, recording.Id)
                    .UnwrapAsUnit(
                        error => Logger.Error(error, "Failed to delete the recording")
                    )
                    .Do(_ => { _reloadSubject.OnNext(Unit.Default); });
            });
}
