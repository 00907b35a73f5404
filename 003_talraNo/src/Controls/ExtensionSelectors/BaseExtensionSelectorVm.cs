using _talraNo.Data.Contacts;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Data.Contacts.Helpers;
using _talraNo.Data.Extensions.Enums;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _BRIVOLIA.Client.Util.Settings;
using DynamicData;
using DynamicData.Binding;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Serilog;
using _talraNo.Data.Extensions.Extensions;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Shared;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Controls.ExtensionSelectors;

/// <summary>
/// Shows contacts of the active profile that match SearchText, limited and ordered by the subclass.
/// </summary>
public abstract class BaseExtensionSelectorVm : ReactiveObject, IActivatableViewModel
{
    private readonly ILogger _logger;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IUserPictureService _userPictureService;
    private readonly INameFormatService _nameFormatService;
    private readonly IContactService _contactService;
    private readonly ISettingsService _settingsService;
    private readonly ILocalizationService _localizationService;
    protected readonly IMyPhoneManager _myPhoneManager;
    
    [Reactive]
    public string SearchText { get; set; } = string.Empty;
    
    private ReadOnlyObservableCollection<ContactNumberItem> _items = 
        ReadOnlyObservableCollection<ContactNumberItem>.Empty;
    
    public ReadOnlyObservableCollection<ContactNumberItem> Items => _items;

    protected abstract int SearchItemLimit
    {
        get;
    }
    
    protected abstract IComparer<ContactNumberItem> OrderComparer
    {
        get;
    }
    
    protected abstract IObservable<LookupOptions> GetLookupOptions(
        string profileGuid);
    
    public ViewModelActivator Activator
    {
        get;
    } = new();

    protected BaseExtensionSelectorVm(
        ILogger logger,
        ISchedulerProvider schedulerProvider,
        IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager,
        IUserPictureService userPictureService,
        INameFormatService nameFormatService,
        ILocalizationService localizationService,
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
        _localizationService = localizationService;

        // Items are rebuilt on each activation and every item is disposed on deactivation.
        this.WhenActivated(subscriptions =>
        {
            ObserveExtensions(subscriptions);
            this.RaisePropertyChanged(nameof(Items));
            Disposable
                .Create(() => _items.DisposeAll())
                .DisposeWith(subscriptions);
        });
    }
    
    private void ObserveExtensions(CompositeDisposable subscriptions)
    {
        // A null active profile switches to an empty stream, so the previous profile's items are
        // cleared by SwitchChangeSet.
        _profileRegistry
            .GetActiveProfileGuidStream()
            .Select(profileGuid =>
            {
                if (profileGuid is null)
                {
                    return Observable
                        .Empty<IChangeSet<ContactNumberItem, ContactNumberKey>>();
                }
                
                // Items are keyed by contact number key, so an existing item is updated in place
                // instead of being replaced, and removed items are disposed.
                return GetItemsStream(profileGuid)
                    .ToChangeSetStream(x => x.Key)
                    .TransformWithInlineUpdate(
                        contactNumber => new ContactNumberItem(
                            profileGuid,
                            _userPictureService,
                            _localizationService,
                            contactNumber), 
                        (item, update) => item.Update(update))
                    .DisposeMany();
            })
            .SwitchChangeSet()
            .SortAndBind(out _items, OrderComparer)
            .SelectUnit()
            .Subscribe()
            .DisposeWith(subscriptions);
    }
    
    /// <summary>
    /// Empty search text yields an empty list without querying contacts.
    /// </summary>
    private IObservable<ReadOnlyList<ContactNumber>> GetItemsStream(
        string profileGuid)
    {
        ReadOnlyList<ContactNumber> defaultContactNumber = 
            ReadOnlyList<ContactNumber>.Empty;
        
        // Waits 300 ms after the last keystroke before searching; a name-order change restarts the
        // search with the same text.
        return this
            .WhenValueChanged(vm => vm.SearchText)
            .Throttle(
                TimeSpan.FromMilliseconds(300), 
                _schedulerProvider.Main, 
                false)
            .DistinctUntilChanged()
            .CombineLatest(
                _nameFormatService.IsFamilyNameFirstStream,
                (searchText, isFamilyNameFirst) => 
                    (searchText, isFamilyNameFirst))
            .SwitchMap(combinedInfo => combinedInfo.searchText.IsNullOrEmpty()
                ? Observable.Return(defaultContactNumber)
                : GetExtensions(
                    profileGuid, 
                    combinedInfo.searchText,
                    combinedInfo.isFamilyNameFirst))
            .DistinctUntilChanged();
    }
    
    private IObservable<ReadOnlyList<ContactNumber>> GetExtensions(
        string profileGuid,
        string searchText,
        bool isFamilyNameFirst)
    {
        // The extensions order setting is read once per lookup options value; changing it takes
        // effect on the next search.
        return GetLookupOptions(profileGuid)
            .SwitchMap(lookupOptions =>
            {
                return _settingsService
                    .Get(SettingsRegistry.ExtensionsOrder)
                    .Take(1)
                    .SwitchMap(extensionsOrder =>
                    {
                        var sortOrder = extensionsOrder
                            .ToContactSortOrder(isFamilyNameFirst);

                        return _contactService
                            .GetPage(
                                profileGuid,
                                searchText,
                                offset: 0,
                                SearchItemLimit,
                                sortOrder,
                                lookupOptions);
                    });
            })
            .ToOperationResultWithValue()
            .UnwrapSuccessfulOrDefault(
                ex =>
                {
                    _logger.Error(ex, "Failed to get extensions.");
                },
                contacts => contacts
                    .SelectMany(contact => 
                        ContactNumber.ToExtensionItems(
                            profileGuid, 
                            contact,
                            isFamilyNameFirst))
                    .ToReadOnlyList(),
                ReadOnlyList<ContactNumber>.Empty);
    }
}
