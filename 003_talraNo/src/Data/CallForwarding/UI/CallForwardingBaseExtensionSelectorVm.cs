/*
 * Searches the active profile's contacts for extensions matching the typed text and keeps a
 * sorted, bindable list of them while the view model is active. On activation, the active profile
 * id stream is mapped to a per-profile change-set stream, and SwitchChangeSet replaces the
 * previous profile's stream whenever the profile changes. Search text is throttled, combined with
 * the name-order preference, and each non-empty search asks the contact service for one page of
 * contacts, which is flattened into extension numbers. Subclasses supply the page size, the sort
 * order and the lookup filter.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Contacts;
using _talraNo.Data.Contacts.Helpers;
using _talraNo.Data.Extensions;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;

namespace _talraNo.Data.CallForwarding.UI;

public abstract class CallForwardingBaseExtensionSelectorVm : ReactiveObject, IActivatableViewModel
{
    private readonly ILogger _logger;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IUserPictureService _userPictureService;
    private readonly INameFormatService _nameFormatService;
    private readonly IContactService _contactService;
    private readonly ISettingsService _settingsService;
    protected readonly IMyPhoneManager _myPhoneManager;

    /// <summary>
    /// Starts as an empty collection so a view bound before activation has something to show;
    /// SortAndBind replaces it with a new instance on activation.
    /// </summary>
    private ReadOnlyObservableCollection<ContactNumberItem> _items = ReadOnlyObservableCollection<ContactNumberItem>.Empty;
    
    /// <summary>
    /// Passed to the contact service as the largest number of contacts a single search may return.
    /// </summary>
    protected abstract int SearchItemLimit { get; }
    protected abstract IComparer<ContactNumberItem> OrderComparer { get; }

    [Reactive]
    public string SearchText { get; set; } = string.Empty;
    public ReadOnlyObservableCollection<ContactNumberItem> Items => _items;
    public ViewModelActivator Activator { get; } = new();

    protected CallForwardingBaseExtensionSelectorVm(ILogger logger,
        ISchedulerProvider schedulerProvider,
        IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager,
        IUserPictureService userPictureService,
        INameFormatService nameFormatService,
        IContactService contactService,
        ISettingsService settingsService)
    {
        ArgumentNullException.ThrowIfNull(logger);
        ArgumentNullException.ThrowIfNull(schedulerProvider);
        ArgumentNullException.ThrowIfNull(profileRegistry);
        ArgumentNullException.ThrowIfNull(myPhoneManager);
        ArgumentNullException.ThrowIfNull(userPictureService);
        ArgumentNullException.ThrowIfNull(nameFormatService);
        ArgumentNullException.ThrowIfNull(contactService);
        ArgumentNullException.ThrowIfNull(settingsService);

        _logger = logger;
        _schedulerProvider = schedulerProvider;
        _profileRegistry = profileRegistry;
        _myPhoneManager = myPhoneManager;
        _userPictureService = userPictureService;
        _nameFormatService = nameFormatService;
        _contactService = contactService;
        _settingsService = settingsService;

        // Everything set up here lives only while the view model is active and is disposed with
        // subscriptions on deactivation.
        this.WhenActivated(subscriptions =>
        {
            ObserveExtensions(subscriptions);
            // SortAndBind has just assigned a new collection to _items, so views still bound to
            // the earlier instance must be told to read Items again.
            this.RaisePropertyChanged(nameof(Items));

            // Runs DisposeAll on the bound collection when the activation ends.
            Disposable
                .Create(() => _items.DisposeAll())
                .DisposeWith(subscriptions);
        });
    }

    private void ObserveExtensions(CompositeDisposable subscriptions)
    {
        _profileRegistry.GetActiveProfileGuidStream()
            .Select(profileGuid =>
            {
                // Without an active profile an empty stream is used, so no items are produced for
                // it.
                if (profileGuid is not null)
                {
                    // Each emitted list is diffed by Key: an existing ContactNumberItem is kept
                    // and updated in place rather than recreated, and DisposeMany disposes items
                    // once they are removed.
                    return GetItemsStream(profileGuid)
                            .ToChangeSetStream(x => x.Key)
                            .TransformWithInlineUpdate(
                                contactNumber => new ContactNumberItem(profileGuid, _userPictureService, contactNumber),
                                (item, update) => item.Update(update))
                            .DisposeMany();
                }

                return Observable.Empty<IChangeSet<ContactNumberItem, string>>();
            })
            .SwitchChangeSet()
            .SortAndBind(out _items, OrderComparer)
            .Select(_ => Unit.Default)
            .Subscribe()
            .DisposeWith(subscriptions);
    }

    private IObservable<ReadOnlyList<ContactNumber>> GetItemsStream(string profileGuid)
    {
        // One shared empty instance is returned for every empty search.
        var defaultContactNumber = ReadOnlyList<ContactNumber>.Empty;
        
        // Waits for 300 ms of quiet typing, so typing "abc" quickly runs one search for "abc"; a
        // change of the name-order preference reruns the search, and SwitchMap drops the results
        // of an older search once newer input arrives.
        return this.WhenValueChanged(x => x.SearchText)
            .Throttle(TimeSpan.FromMilliseconds(300), _schedulerProvider.Main, false)
            .DistinctUntilChanged()
            .CombineLatest(_nameFormatService.IsFamilyNameFirstStream,
                (searchText, isFamilyNameFirst) => (searchText, isFamilyNameFirst))
            .SwitchMap(combinedInfo =>
                combinedInfo.searchText.IsNullOrEmpty()
                    ? Observable.Return(defaultContactNumber)
                    : GetExtensions(profileGuid, combinedInfo.searchText, combinedInfo.isFamilyNameFirst))
            .DistinctUntilChanged();
    }

    /// <summary>
    /// Lookup options come from the subclass, and each new options value reruns the query. Failures
    /// are logged and turned into an empty list.
    /// </summary>
    private IObservable<ReadOnlyList<ContactNumber>> GetExtensions(string profileGuid, string searchText, bool isFamilyNameFirst)
    {
        return GetLookupOptions(profileGuid)
            .SwitchMap(lookupOptions =>
            {
                // Only the current extensions order is read; a later change of that setting does
                // not rerun this query on its own.
                return _settingsService
                    .Get(SettingsRegistry.ExtensionsOrder)
                    .Take(1)
                    .SwitchMap(extensionsOrder =>
                    {
                        // Requests from position 0 up to SearchItemLimit contacts, sorted by the
                        // stored order adjusted for family-name-first display.
                        return _contactService.GetPage(profileGuid,
                            searchText,
                            0,
                            SearchItemLimit,
                            extensionsOrder.ToContactSortOrder(isFamilyNameFirst),
                            lookupOptions);
                    });
            })
            .ToOperationResultWithValue()
            .UnwrapSuccessfulOrDefault(
            ex => _logger.Error(ex, "Failed to get extensions."),
            contacts =>
            {
                // One contact can produce several extension entries, so the results are flattened
                // into a single list.
                return contacts
                    .SelectMany(contact => ContactNumber.ToExtensionItems(
                        profileGuid,
                        contact,
                        isFamilyNameFirst))
                    .ToReadOnlyList();
            },
            ReadOnlyList<ContactNumber>.Empty);
    }

    /// <summary>
    /// Each value emitted by this stream runs the search again with the new options.
    /// </summary>
    protected abstract IObservable<LookupOptions> GetLookupOptions(string profileGuid);
}
