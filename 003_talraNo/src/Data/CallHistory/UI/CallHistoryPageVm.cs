/*
 * Shows the active profile's call history as a paged list of items. The list is rebuilt whenever
 * the selected record type, the throttled search text or a reload request changes. An
 * active-profile stream drives the pipeline: page requests run one after another, and each record
 * is wrapped in a CallHistoryItem that is bound into Items on the main scheduler. The page loads
 * and the missed-call handling only run between activation and deactivation, because those
 * subscriptions are made in WhenActivated. Deletes, bulk deletes and failed queue status updates
 * push into the reload subject, which restarts the query at page 0. Errors go through one subject
 * and come out as localized text on ErrorMessageStream.
 */
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using Contact = _talraNo.Data.Contacts.Contact;
using _talraNo.Data.Contacts.UI;
using _talraNo.Data.Extensions;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;
using DynamicData;
using DynamicData.Binding;
using MyPhone.Notifications;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;

namespace _talraNo.Data.CallHistory.UI;

/// <summary>
/// Gets SchedulerProvider, Logger and Asserts from BaseReactiveActivatableVm and uses them
/// throughout the pipelines below.
/// </summary>
public class CallHistoryPageVm : BaseReactiveActivatableVm
{
    private readonly ILocalizationService _localizationService;
    private readonly IProfileRegistry _profileRegistry;
    private readonly ICallHistoryService _callHistoryService;
    private readonly ICallHistoryMissedCallManager _callHistoryMissedCallManager;
    /// <summary>
    /// Each OnNext makes the combined query emit again, so SwitchMap drops the running page loads
    /// and paging starts over from page 0.
    /// </summary>
    private readonly Subject<Unit> _reloadSubject = new();
    /// <summary>
    /// Fed only by RefreshData and read only by ObserveMissedCalls; it picks a filter and does not
    /// request pages itself.
    /// </summary>
    private readonly Subject<Unit> _refreshSubject = new();
    /// <summary>
    /// Every exception reported here becomes a localized message on ErrorMessageStream.
    /// Permission-denied page errors never pass through it.
    /// </summary>
    private readonly Subject<Exception> _errorSubject = new();
    private readonly ReadOnlyObservableCollection<CallHistoryItem> _items;
    /// <summary>
    /// Delete, DeleteAll and RequestReport wait on these interactions, so the view must register
    /// handlers that return an InteractionResult.
    /// </summary>
    private readonly Interaction<Unit, InteractionResult> _deleteAllInteraction = new();
    private readonly Interaction<Unit, InteractionResult> _deleteInteraction = new();
    private readonly Interaction<CallQualityReportArgs, InteractionResult> _showQualityReportInteraction = new();

    private readonly bool _isInitialized;
    public IObservable<string> ErrorMessageStream;
    private string _searchText = string.Empty;
    private bool _isViewAccessDenied;
    private ObservableAsPropertyHelper<bool>? _isDeleteAllAllowed;

    public CallHistoryPageVm(
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IAsserts asserts,
        ILocalizationService localizationService,
        IProfileRegistry profileRegistry,
        ICallHistoryService callHistoryService,
        ICallHistoryMissedCallManager callHistoryMissedCallManager,
        IContactService contactService,
        INameFormatService nameFormatService,
        IUserPictureService userPictureService,
        IExtensionsService extensionsService,
        CommunicationMenuFactory communicationMenuFactory,
        INavigationService navigationService,
        IClipboard clipboard,
        ICreateChatService createChatService,
        CallHistoryFilterSelectorVm callHistoryFilterSelector,
        BlockNumberVm blockNumberVm,
        ExtensionActionsVm extensionActionsVm
    ) : base(schedulerProvider, loggerFactory.Get<CallHistoryPageVm>(), asserts)
    {
        _localizationService = localizationService;
        _profileRegistry = profileRegistry;
        _callHistoryService = callHistoryService;
        _callHistoryMissedCallManager = callHistoryMissedCallManager;
        CallHistoryFilterSelector = callHistoryFilterSelector;
        BlockNumberVm = blockNumberVm;
        ExtensionActionsVm = extensionActionsVm;
        // Exposes the base class activator through this class's own Activator property.
        Activator = base.Activator;
        // The stream is built on a Subject, so a message reaches only the subscribers present when
        // the error happens; nothing is replayed.
        ErrorMessageStream = _errorSubject.Select(localizationService.GetErrorText);

        // The command does no work of its own; its executions are only counted by the Scan that
        // builds the page stream.
        LoadMore = ReactiveCommand.Create(() => { });

        // The pipeline is rebuilt only when the Guid, Number or VoicemailNumber of the active
        // profile changes. SwitchMap then disposes the previous profile's query together with its
        // items.
        var itemsStream = _profileRegistry.GetActiveProfileStream()
            .DistinctUntilChanged(p => (p?.Guid, p?.Number, p?.VoicemailNumber))
            .SwitchMap(profile =>
            {
                if (profile is null)
                {
                    // Without a profile the stream emits one empty change set and completes, and
                    // no service call is made.
                    return Observable.Return<IChangeSet<CallHistoryItem>>(new ChangeSet<CallHistoryItem>());
                }

                var guid = profile.Guid;
                // Replay(1).RefCount lets every item of this profile share one upstream
                // subscription per stream, and an item created later gets the latest value at
                // once.
                var canModifyCompanyBookStream = contactService.CanModifyCompanyPhonebookStream(guid).Replay(1).RefCount();
                var famNameFirst = nameFormatService.IsFamilyNameFirstStream.Replay(1).RefCount();
                var blockNumberEnabled = blockNumberVm.CanBlockNumberStream.Replay(1).RefCount();

                // Typing "12" and then "123" within 300 ms sends a single query for "123".
                // DistinctUntilChanged skips a throttled value that equals the previous one.
                var searchTextStream = this.WhenValueChanged(x => x.SearchText)
                    .Throttle(TimeSpan.FromMilliseconds(300), SchedulerProvider.Main)
                    .DistinctUntilChanged();

                // Every LoadMore adds one page; each new query starts again at page 0.
                var pageStream = LoadMore.Scan(0, (acc, _) => acc + 1).StartWith(0);

                // CombineLatest waits for each source to emit once; StartWith on the reload
                // subject means the first query does not wait for a reload. ConcatMap asks for
                // pages strictly in order, and page n starts at offset n × PAGE_ITEMS_COUNT, so
                // page 2 starts at 2 × PAGE_ITEMS_COUNT.
                return CallHistoryFilterSelector.GetSelectedItemTypeStream()
                    .CombineLatest(searchTextStream, _reloadSubject.StartWith(Unit.Default),
                        (type, searchText, _) => (type, searchText))
                    .SwitchMap(query => pageStream
                        .ConcatMap(page => _callHistoryService
                            .GetPage(guid, query.searchText ?? string.Empty, query.type, page * IncrementalLoadingUtils.PAGE_ITEMS_COUNT, IncrementalLoadingUtils.PAGE_ITEMS_COUNT)
                            .Select(result =>
                            {
                                // Any successful page clears the access-denied flag. page == 0
                                // marks the first page of the current query.
                                if (result.IsSuccess())
                                {
                                    IsViewAccessDenied = false;
                                    return new PageData<CallHistoryRecord>(page == 0, result.Value.Records);
                                }

                                // A permission denial sets a flag instead of producing an error
                                // message or a log entry.
                                if (IsNoPermission(result.Error))
                                {
                                    DenyViewAccess(page);
                                }
                                else
                                {
                                    _errorSubject.OnNext(result.Error);
                                    Logger.Error(result.Error, "Failed to get the page");
                                }

                                // A failed page turns into an empty page, so the stream does not
                                // error and a later LoadMore still requests the next page number.
                                return new PageData<CallHistoryRecord>(page == 0, Array.Empty<CallHistoryRecord>());
                            })))
                    .ToPaginatedChangeSetStream()
                    .Transform(recent => new CallHistoryItem(guid, localizationService, userPictureService,
                        extensionsService, recent, communicationMenuFactory, famNameFirst, canModifyCompanyBookStream,
                        blockNumberEnabled, profile.Number, profile.VoicemailNumber))
                    .DisposeMany();
            })
            .ObserveOn(SchedulerProvider.Main)
            .Do(_ => Asserts.AssertMainThread(), e => Asserts.NeverHappens(e, "Items stream failed"))
            .Bind(out _items);

        // Subscribing here is what runs the page loads; nothing is requested before activation.
        this.WhenActivated(subscriptions =>
        {
            // Deactivation disposes this subscription, which cancels any page request still
            // running.
            itemsStream.Subscribe().DisposeWith(subscriptions);
            ObserveMissedCalls(subscriptions);
            ReflectSelectedFilterItemChanges(subscriptions);
            HandleMarkingMissedCallsAsSeen(subscriptions);
        });

        // Takes a (number, name) tuple and opens the dialer prefilled with both.
        MakeCall = ReactiveCommand.Create<(string, string)>(numberAndName =>
        {
            var (number, name) = numberAndName;
            navigationService.NavigateToDialer(number, name);
        });
        // Only the number element of the tuple is passed to the dialer, with no name.
        Dial = ReactiveCommand.Create<(string profileGuid, string number)>(args =>
        {
            navigationService.NavigateToDialer(args.number);
        });
        LeaveVoiceMail = ReactiveCommand.Create<(string, string)>(numberAndName =>
        {
            var (number, name) = numberAndName;
            // Differs from MakeCall only by the extra true argument passed to NavigateToDialer.
            navigationService.NavigateToDialer(number, name, true);
        });
        // Reads the active profile guid once. A null or empty guid completes with a Unit and does
        // not navigate; otherwise EmptyFromAction navigates and completes with no value.
        // OnErrorComplete logs a failure and completes, so the command stays usable.
        CreateContact = ReactiveCommand.CreateFromObservable<string, Unit>(number =>
            _profileRegistry.GetActiveProfileGuidStream()
                .Take(1)
                .SwitchMap(guid => string.IsNullOrEmpty(guid)
                    ? Observable.Return(Unit.Default)
                    : RxExtensions.EmptyFromAction(() => navigationService.NavigateToEditContactPage(guid, number)))
                .OnErrorComplete(e => Logger.Error(e, "Failed navigate to edit contact")));
        ViewContact = ReactiveCommand.Create<Contact>(contact => navigationService.NavigateToEditContactPage(contact));
        // The same command instance as ViewContact, so both behave the same way.
        EditContact = ViewContact;
        SendEmail = ExtensionActionsVm.SendEmail;
        CopyNumber = ReactiveCommand.CreateFromTask<string>(clipboard.SetTextAsync);
        CreateChat = ReactiveCommand.CreateFromObservable((CreateChatParameters chatParameters) => createChatService
            .CreateChat(chatParameters)
            .OnErrorComplete(e => Logger.Error(e, "Failed to create a chat conversation")));
        // All three commands come from one factory and differ only in the status they send.
        MarkAsNotDealt = CreateQueueDealStatusUpdateCommand(QueueCallDealStatus.NotDealt);
        MarkAsDealing = CreateQueueDealStatusUpdateCommand(QueueCallDealStatus.Dealing);
        MarkAsDealt = CreateQueueDealStatusUpdateCommand(QueueCallDealStatus.Dealt);
        Delete = ReactiveCommand.CreateFromObservable<CallHistoryItem, Unit>(ProcessDeleteCommand);
        DeleteAll = ReactiveCommand.CreateFromObservable(DeleteAllCommand);
        // A record carries its quality report id; the dialog shows the report for it.
        RequestReport = ReactiveCommand.CreateFromObservable<CallHistoryItem, Unit>(item =>
            _showQualityReportInteraction
                .HandleOn(new CallQualityReportArgs(item.ProfileGuid, item.Id), SchedulerProvider.Main)
                .SelectUnit());
        _isInitialized = true;
    }

    /// <summary>
    /// Only the filter choice is re-evaluated here. Items reload only if that choice changes the
    /// selected type stream.
    /// </summary>
    public void RefreshData()
    {
        _refreshSubject.OnNext(Unit.Default);
    }

    private void ObserveMissedCalls(CompositeDisposable subscriptions)
    {
        // Each refresh reads the current counts once. A newer refresh cancels a read that is still
        // pending.
        _refreshSubject.SwitchMap(_ => GetMissedCallsStream().Take(1))
            .Subscribe(missedCalls =>
            {
                // Abandoned queue calls take priority over missed regular calls. For example, 3
                // missed regular calls and 1 abandoned call select Abandoned, and 0 and 0 select
                // Any.
                if (missedCalls.abandonedQueueCallsCount > 0)
                {
                    CallHistoryFilterSelector.SelectItem(CallHistoryRecordType.Abandoned);
                }
                else if (missedCalls.missedRegularCallsCount > 0)
                {
                    CallHistoryFilterSelector.SelectItem(CallHistoryRecordType.Missed);
                }
                else
                {
                    CallHistoryFilterSelector.SelectItem(CallHistoryRecordType.Any);
                }
            })
            .DisposeWith(subscriptions);
    }

    /// <summary>
    /// A null profile counts as 0 missed regular calls. Nothing is emitted until the queue count
    /// stream has also emitted. Tuple elements match by position, so the queue count lands in
    /// abandonedQueueCallsCount. Each call builds a new replayed stream, shared only by subscribers
    /// of that stream.
    /// </summary>
    private IObservable<(int missedRegularCallsCount, int abandonedQueueCallsCount)> GetMissedCallsStream() =>
        _profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(currentProfileGuid => currentProfileGuid is null
                ? Observable.Return(0)
                : _callHistoryMissedCallManager.GetMissedRegularCallsCountStream(currentProfileGuid))
            .CombineLatest(_callHistoryMissedCallManager.MissedQueueCallsCountStream,
                (missedRegularCallsCount, missedQueueCallsCount) =>
                    (missedRegularCallsCount, missedQueueCallsCount))
            .Replay(1)
            .RefCount();

    private void ReflectSelectedFilterItemChanges(CompositeDisposable subscriptions)
    {
        // Delete-all is allowed only while the Any filter is selected, which matches
        // DeleteAllRequest removing regular calls only.
        CallHistoryFilterSelector.GetSelectedItemTypeStream()
            .Select(selectedItemType => selectedItemType == CallHistoryRecordType.Any)
            .ToPropertyEx(this, vm => vm.IsDeleteAllAllowed)
            .DisposeWith(subscriptions);
    }

    private void HandleMarkingMissedCallsAsSeen(CompositeDisposable subscriptions)
    {
        // Changing the profile or the filter cancels a marking that is still running. Any and
        // Missed clear the regular missed calls, Abandoned clears the queue calls, and any other
        // type does nothing. Failures are reported and swallowed, so later filter changes keep
        // working.
        _profileRegistry.GetActiveProfileGuidStream()
            .SwitchMap(currentProfileGuid =>
            {
                if (currentProfileGuid is null)
                {
                    return Observable.Return(Unit.Default);
                }

                return CallHistoryFilterSelector.GetSelectedItemTypeStream()
                    .SwitchMap(selectedItemType =>
                    {
                        if (selectedItemType is CallHistoryRecordType.Any or CallHistoryRecordType.Missed)
                        {
                            return _callHistoryMissedCallManager.MarkMissedRegularCallsAsSeen(currentProfileGuid)
                                .OnErrorComplete(e =>
                                {
                                    _errorSubject.OnNext(e);
                                    Logger.Error(e, "Failed to reset missed calls counter");
                                });
                        }

                        if (selectedItemType == CallHistoryRecordType.Abandoned)
                        {
                            return _callHistoryMissedCallManager.MarkMissedQueueCallsAsSeen(currentProfileGuid)
                                .OnErrorComplete(e =>
                                {
                                    _errorSubject.OnNext(e);
                                    Logger.Error(e, "Failed to reset missed queue calls counter");
                                });
                        }

                        return Observable.Return(Unit.Default);
                    });
            })
            .Subscribe()
            .DisposeWith(subscriptions);
    }

    public ReadOnlyObservableCollection<CallHistoryItem> Items => _items;

    public ICommand MakeCall { get; }
    public ReactiveCommand<(string profileGuid, string number), Unit> Dial { get; }
    public ICommand CreateChat { get; }
    public ICommand LeaveVoiceMail { get; }
    public ICommand CreateContact { get; }
    public ICommand EditContact { get; }
    public ICommand ViewContact { get; }
    public ICommand SendEmail { get; }
    public ICommand CopyNumber { get; }
    public ICommand MarkAsNotDealt { get; }
    public ICommand MarkAsDealing { get; }
    public ICommand MarkAsDealt { get; }
    public ICommand Delete { get; }
    public ICommand DeleteAll { get; }
    public ReactiveCommand<CallHistoryItem, Unit> RequestReport { get; }

    [ObservableAsProperty]
    public bool IsDeleteAllAllowed => _isDeleteAllAllowed?.Value ?? false;

    [Reactive]
    public bool IsViewAccessDenied
    {
        get => _isViewAccessDenied;
        // RaiseAndSetIfChanged notifies only when the value actually changes, so repeated
        // successful pages raise nothing.
        set => this.RaiseAndSetIfChanged(ref _isViewAccessDenied, value);
    }

    public BlockNumberVm BlockNumberVm { get; }
    public ReactiveCommand<Unit, Unit> LoadMore { get; }
    public CallHistoryFilterSelectorVm CallHistoryFilterSelector { get; }
    public ExtensionActionsVm ExtensionActionsVm { get; set; }
    public IInteraction<CallQualityReportArgs, InteractionResult> ShowQualityReportInteraction =>
        _showQualityReportInteraction;
    public IInteraction<Unit, InteractionResult> DeleteAllInteraction => _deleteAllInteraction;
    public IInteraction<Unit, InteractionResult> DeleteInteraction => _deleteInteraction;

    /// <summary>
    /// Deletes only when the view confirms. Take(1) ends the command after one result, whether or
    /// not the user confirmed.
    /// </summary>
    private IObservable<Unit> ProcessDeleteCommand(CallHistoryItem item) => _deleteInteraction
        .HandleOn(Unit.Default, SchedulerProvider.Main)
        .SwitchMap(interactionResult => interactionResult.IsConfirmed
            ? DeleteRequest(item)
            : Observable.Return(Unit.Default))
        .Take(1);

    private IObservable<Unit> DeleteRequest(CallHistoryItem item)
    {
        // The delete endpoint is chosen by the filter selected at the time of the delete, not by
        // the item. Under Abandoned the item's QueueNumber must not be null. A successful delete
        // triggers a reload, and a failure is reported and completes.
        return _profileRegistry.GetActiveProfileGuidStream().Take(1)
            .SwitchMap(currentProfileGuid => currentProfileGuid is not null
                ? (CallHistoryFilterSelector.SelectedItem.GetValueOrThrow().Type == CallHistoryRecordType.Abandoned
                    ? _callHistoryService.DeleteQueueCall(currentProfileGuid, item.Id,
                        item.QueueNumber.ThrowIfNull())
                    : _callHistoryService.DeleteRegularCall(currentProfileGuid, item.Id))
                .Do(_ => _reloadSubject.OnNext(Unit.Default))
                .OnErrorComplete(ex =>
                {
                    _errorSubject.OnNext(ex);
                    Logger.Error(ex, "Failed to delete call history record with ID = {Id}.", item.Id);
                })
                : Observable.Return(Unit.Default));
    }

    private IObservable<Unit> DeleteAllCommand()
    {
        // Same confirm-then-act flow as ProcessDeleteCommand, with its own interaction.
        return _deleteAllInteraction.HandleOn(Unit.Default, SchedulerProvider.Main)
            .SwitchMap(interactionResult => interactionResult.IsConfirmed
                ? DeleteAllRequest()
                : Observable.Return(Unit.Default))
            .Take(1);
    }

    /// <summary>
    /// Removes regular calls only. The Do comes after SwitchMap, so a reload is triggered even when
    /// there is no guid and nothing was deleted.
    /// </summary>
    private IObservable<Unit> DeleteAllRequest() =>
        _profileRegistry.GetActiveProfileGuidStream().Take(1)
            .SwitchMap(guid =>
                string.IsNullOrEmpty(guid)
                    ? Observable.Return(Unit.Default)
                    : _callHistoryService.DeleteAllRegularCalls(guid))
            .Do(_ => _reloadSubject.OnNext(Unit.Default))
            .OnErrorComplete(e =>
            {
                _errorSubject.OnNext(e);
                Logger.Error(e, "Failed to delete all recents");
            });

    /// <summary>
    /// On success the item's QueueDealStatus is updated in place with no reload. On failure the
    /// error is logged and reported, and the list is reloaded. With no active profile the command
    /// does nothing.
    /// </summary>
    private ReactiveCommand<CallHistoryItem, Unit> CreateQueueDealStatusUpdateCommand(
        QueueCallDealStatus dealStatus) =>
        ReactiveCommand.CreateFromObservable((CallHistoryItem item) =>
            _profileRegistry.GetActiveProfileGuidStream().Take(1)
                .SwitchMap(currentProfileGuid =>
                {
                    if (currentProfileGuid is not null)
                    {
                        return _callHistoryService.UpdateQueueDealStatus(currentProfileGuid, item.Id,
                                item.QueueNumber.ThrowIfNull(), dealStatus)
                            .Select(updateResult => updateResult
                                .OnSuccess(() => item.QueueDealStatus = dealStatus)
                                .OnFailure(error =>
                                {
                                    Logger.Error(error, "Failed to update queue deal status for {Id}.", item.Id);
                                    _errorSubject.OnNext(error);
                                    _reloadSubject.OnNext(Unit.Default);
                                }))
                            .SelectUnit();
                    }

                    return Observable.Return(Unit.Default);
                }));

    /// <summary>
    /// Only a ServerException whose ErrorType is ErrPermissionDenied counts; every other failure
    /// goes to the error stream.
    /// </summary>
    private static bool IsNoPermission(Exception ex) =>
        ex is ServerException { ErrorType: ErrorCodes.ErrPermissionDenied };

    /// <summary>
    /// A denial past the first page reloads the list from page 0. A denial on page 0 does not
    /// reload; without this guard each reload would be denied again and reload again. For example,
    /// a denial on page 2 leads to page 0, and a second denial there only keeps the flag set.
    /// </summary>
    private void DenyViewAccess(int pageNumber)
    {
        if (pageNumber > 0)
        {
            _reloadSubject.OnNext(Unit.Default);
        }

        IsViewAccessDenied = true;
    }

    public ViewModelActivator Activator { get; }

    [Reactive]
    public string SearchText
    {
        get => _searchText;
        // Each change feeds the WhenValueChanged stream in the items pipeline, and that stream
        // throttles it before querying.
        set => this.RaiseAndSetIfChanged(ref _searchText, value);
    }
}
