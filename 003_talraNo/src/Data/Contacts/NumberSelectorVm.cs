/*
 * Keeps a sorted, bindable list of the phone numbers that match the typed search text for the
 * currently connected profile, along with the number the user last picked. A session stream drives
 * everything: each new session swaps in a fresh search pipeline. Its results are keyed, turned
 * into ContactNumberItem objects that are updated in place, and sorted into the collection behind
 * Items. The pipeline and the SelectedNumber property run only while the view model is activated,
 * and IncludeVoicemails and SetSelectedNumber feed the subjects those subscriptions read.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Contacts.Helpers;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Contacts;

public class NumberSelectorVm : ReactiveObject, IActivatableViewModel
{
    private readonly IUserPictureService _userPictureService;
    private readonly IProfileRegistry _profileRegistry;
    private readonly INameFormatService _nameFormatService;
    private readonly ISettingsService _settingsService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly Serilog.ILogger _log;
    private readonly IContactService _contactService;
    private readonly Subject<SelectedNumber> _selectedNumberStream;
    /// <summary>
    /// Starts at true, so the options stream combined in GetItemsStream has a value before
    /// IncludeVoicemails is ever called.
    /// </summary>
    private readonly BehaviorSubject<bool> includeVoicemailsSubject;
    /// <summary>
    /// Passed as the count to each GetSearchPage call.
    /// </summary>
    private const int SEARCH_ITEMS = 20;

    public System.Collections.ObjectModel.ReadOnlyObservableCollection<ContactNumberItem> Items { get; }
    public ViewModelActivator Activator { get; }
    /// <summary>
    /// Written only by SortAndBind. Items wraps this same collection read-only, so views see each
    /// change.
    /// </summary>
    private readonly ObservableCollectionExtended<ContactNumberItem> _target;
    [ObservableAsProperty] public SelectedNumber? SelectedNumber { get; }
    [Reactive] public string SearchText { get; set; }

    public NumberSelectorVm(
        IProfileRegistry profileRegistry,
        IContactService contactService,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IUserPictureService userPictureService,
        ILocalizationService localizationService,
        IMyPhoneManager myPhoneManager,
        INameFormatService nameFormatService,
        ISettingsService settingsService)
    {
        Activator = new ViewModelActivator();
        _selectedNumberStream = new Subject<SelectedNumber>();
        includeVoicemailsSubject = new BehaviorSubject<bool>(true);
        _target = new ObservableCollectionExtended<ContactNumberItem>();
        SearchText = string.Empty;
        {
            _log = loggerFactory.Get<NumberSelectorVm>();
            _userPictureService = userPictureService;
            _profileRegistry = profileRegistry;
            _contactService = contactService;
            _nameFormatService = nameFormatService;
            _settingsService = settingsService;
            _schedulerProvider = schedulerProvider;
            Items = new System.Collections.ObjectModel.ReadOnlyObservableCollection<ContactNumberItem>(_target);
            var itemsStream = _profileRegistry
                .ConnectedSessionOrNullStream(myPhoneManager)
                .Select(session =>
                {
                    // A missing session yields an empty change-set stream, and Switch unsubscribes
                    // from the previous session's pipeline.
                    if (session == null)
                        return Observable.Empty<IChangeSet<ContactNumberItem, ContactNumberKey>>();
                    // Each result list is diffed by Key into a change set. Items whose key
                    // survives are updated in place through Update rather than recreated, and
                    // DisposeMany disposes items as they leave the set. Results are then ordered
                    // by ContactUniqId, then CommunicationType, then IsVMail.
                    return GetItemsStream(session.ProfileGuid, session.State.SystemParametersStream.Select(x => x.VmailDialCode))
                        .ToChangeSetStream(x => x.Key)
                        .TransformWithInlineUpdate(x => new ContactNumberItem(session.ProfileGuid, _userPictureService, localizationService, x),
                            (item, update) => item.Update(update))
                        .DisposeMany();
                })
                .Switch()
                .SortAndBind(_target, SortExpressionComparer<ContactNumberItem>.Ascending(item => item.Key.ContactUniqId).ThenByAscending(item => item.CommunicationType).ThenByAscending(item => item.IsVMail))
                .Select(_ => Unit.Default);

            // Nothing is fetched until activation, and both subscriptions end on deactivation. The
            // selected-number subject does not replay, so a value pushed while inactive is lost.
            this.WhenActivated(subscriptions =>
            {
                itemsStream.Subscribe().DisposeWith(subscriptions);
                _selectedNumberStream.ToPropertyEx(this, x => x.SelectedNumber).DisposeWith(subscriptions);
            });
            ReactiveCommand.Create((Unit _) => Unit.Default);
        }
    }

    private IObservable<ReadOnlyList<ContactNumber>> GetItemsStream(string guid, IObservable<string> vmailDialCodeStream)
    {
        var defaultItem = ReadOnlyList<ContactNumber>.Empty;
        // A null or empty profile id returns one empty list without watching the search text.
        if (string.IsNullOrEmpty(guid))
            return Observable.Return(defaultItem);
        // The initial text is emitted too, then throttled by 300 ms on the main scheduler.
        // WithLatestFrom drops any text that arrives before each of the four option streams has
        // emitted once. A change to the options alone does not rerun the search.
        return this.WhenValueChanged(vm => vm.SearchText, true)
            .Throttle(TimeSpan.FromMilliseconds(300), _schedulerProvider.Main, false)
            .WithLatestFrom(
                _nameFormatService.CreateIsFamilyFirstStream(guid)
                .CombineLatest(_settingsService.Get(SettingsRegistry.ExtensionsOrder),
                    vmailDialCodeStream.DistinctUntilChanged(),
                    includeVoicemailsSubject.DistinctUntilChanged(),
                    (isFamilyNameFirst, extSortOrder, voicemailCode, includeVoicemails) => (isFamilyNameFirst, extSortOrder, voicemailCode, includeVoicemails)))
            .Select(searchTextAndOptions =>
            {
                var (searchText, (isFamilyNameFirst, extSortOrder, voicemailCode, includeVoicemails)) = searchTextAndOptions;
                // Empty text clears the results instead of querying.
                if (searchText.IsNullOrEmpty())
                    return Observable.Return(defaultItem);
                var numberLookupContext = RequestLookupContext.DialerFilter;
                var contactSortOrder = extSortOrder.ToContactSortOrder(isFamilyNameFirst);
                // Errors are logged and replaced by an empty page. Scan appends each page that
                // GetSearchPage emits to the running list, so the results grow as pages arrive,
                // and each contact expands into its numbers. The outer Switch drops this query
                // when newer text arrives.
                return _contactService
                    .GetSearchPage(guid, searchText, SEARCH_ITEMS, contactSortOrder, numberLookupContext, _log)
                    .OnErrorReturnItem(ImmutableList<Contact>.Empty, e => _log.Error(e, "get contacts request failed"))
                    .Scan(ImmutableList<Contact>.Empty, (acc, contacts) => acc.AddRange(contacts))
                    .Select(contacts => contacts
                        .SelectMany(contact => ContactNumber.ToItems(guid, contact, isFamilyNameFirst,
                            includeVoicemails, voicemailCode)).ToReadOnlyList());
            }).Switch();
    }

    public void SetSelectedNumber(SelectedNumber selectedNumber)
    {
        // Reaches SelectedNumber only while the view model is activated.
        _selectedNumberStream.OnNext(selectedNumber);
    }

    public void IncludeVoicemails(bool includeVoicemails)
    {
        // Passes through DistinctUntilChanged, so repeating the current value has no effect. A new
        // value takes effect only with the next search text.
        includeVoicemailsSubject.OnNext(includeVoicemails);
    }
}
