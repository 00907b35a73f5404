/*
 * Drives a paged panel of BLF keys for the active profile. Each key becomes a display item with
 * title, status and colour streams, and activating one runs an action chosen by the key's type. On
 * view activation, the active profile's BLF list is diffed into a shared SourceList. That list is
 * sorted, cut to the page asked for through SetPageSize and PageIndex, turned into BlfItem objects
 * and bound on the main scheduler into Items, and the page count is derived from the same list's
 * count. Panel visibility and width come from two combined settings. The activation command
 * resolves every action against the currently active profile: calls, pickups, shared-parking
 * diverts or transfers, forwarding-profile changes or queue login changes.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using System.Windows.Input;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer;
using _talraNo.Data.Extensions;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Panel;
using _talraNo.Data.Profiles;
using _talraNo.Data.Queues;
using _talraNo.Data.SharedParkings;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using _talraNo.UI;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using Serilog;

namespace _talraNo.Data.Shell.BLF;

public partial class BlfsVm : ReactiveObject, IActivatableViewModel
{
    private readonly IProfileRegistry _profileRegistry;
    private readonly IBlfService _blfService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILocalizationService _locService;
    private readonly IFwProfilesService _fwProfileService;
    private readonly ILogger _logger;
    private readonly IDialerModel _dialerModel;
    private readonly IQueueSettingsService _queueService;
    private readonly ISharedParkingService _sharedParkingService;
    private readonly IExtensionsService _extensionService;
    private readonly ICallSelector _callSelector;
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly INumberSanitizer _numberSanitizer;
    private readonly ICallManager _callManager;
    private readonly INavigationService _navigationService;
    private readonly ActiveCallsHandler _activeCallsHandler;

    /// <summary>
    /// Holds the unsorted, unpaged keys of the active profile; it is only filled through EditDiff,
    /// so entries equal to ones already present are not re-added and only the differences reach the
    /// sort and page operators downstream.
    /// </summary>
    private readonly SourceList<IBlf> _blfSource = new();
    /// <summary>
    /// Starts at 0, which the page-size pipeline filters out, so no page is requested until
    /// SetPageSize has supplied a non-zero size.
    /// </summary>
    private readonly BehaviorSubject<int> _pageSizeSubj = new(0);
    
    /// <summary>
    /// Assigned by DynamicData's Bind each time a profile pipeline is built, then published through
    /// Items; a new collection exists per active profile.
    /// </summary>
    private ReadOnlyObservableCollection<BlfItem>? _items;

    /// <summary>
    /// The WhenActivated block below runs its subscriptions through this activator and disposes
    /// them on deactivation.
    /// </summary>
    public ViewModelActivator Activator { get; } = new();


    /// <summary>
    /// settingsService, webclientLinkRunner and colorSchemeProvider are not stored in fields; they
    /// are only captured by the lambdas built here.
    /// </summary>
    public BlfsVm(ISettingsService settingsService,
        IProfileRegistry profileRegistry,
        IBlfService blfService,
        ISchedulerProvider schedulerProvider,
        ILocalizationService locService,
        IFwProfilesService fwProfileService,
        ILoggerFactory loggerFactory,
        IDialerModel dialerModel,
        IQueueSettingsService queueService,
        ISharedParkingService sharedParkingService,
        IExtensionsService extensionService,
        IMyPhoneManager myPhoneManager,
        ICallSelector callSelector,
        INumberSanitizer numberSanitizer,
        INavigationService navigationService,
        IWebclientLinkRunner webclientLinkRunner,
        ICallManager callManager,
        ActiveCallsHandler activeCallsHandler,
        ColorSchemeProvider colorSchemeProvider)
    {
        _profileRegistry = profileRegistry;
        _blfService = blfService;
        _schedulerProvider = schedulerProvider;
        _locService = locService;
        _fwProfileService = fwProfileService;
        _logger = loggerFactory.Get<BlfsVm>();
        _dialerModel = dialerModel;
        _queueService = queueService;
        _sharedParkingService = sharedParkingService;
        _extensionService = extensionService;
        _callSelector = callSelector;
        _myPhoneManager = myPhoneManager;
        _numberSanitizer = numberSanitizer;
        _activeCallsHandler = activeCallsHandler;
        _callManager = callManager;
        _navigationService = navigationService;

        // Zero is dropped and repeats are suppressed; Replay(1).RefCount() shares one subscription
        // to the subject and hands the latest size to late subscribers, because both the paging
        // pipeline and the page-count pipeline read it.
        var pageSizeStream = _pageSizeSubj
            .Where(pageSize => pageSize != 0)
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();
        
        // DynamicData's PageRequest is 1-based while PageIndex is 0-based, hence the +1: PageIndex
        // 0 with size 12 requests page 1 of 12 items. Nothing is emitted until both a non-zero
        // size and a PageIndex value are present.
        var pageStream = pageSizeStream
            .CombineLatest(
                this.WhenValueChanged(vm => vm.PageIndex).DistinctUntilChanged(),
                (x, y) => (pageSize: x, pageIndex: y))
            .Select(x => new PageRequest(x.pageIndex + 1, x.pageSize))
            .Do(pageRequest =>
            {
                _logger.Verbose("Requested page {PageIndex}, page size {PageSize}",
                    pageRequest.Page, pageRequest.Size);
            });

        //We don't need to subscribe to Rx here. ReactiveUI handles it for us with ToPropertyEx
        settingsService.Get(SettingsRegistry.ShowBlfPanel)
            .ToPropertyEx(this, vm => vm.ShowBlfPanel);

        // Hidden panel gives None; shown with the FullName view gives Normal; shown with any other
        // view option, such as Initials, gives Small.
        var sidePanelSizeOptionStream = settingsService.Get(SettingsRegistry.ShowBlfPanel)
            .CombineLatest(
                settingsService.Get(SettingsRegistry.BlfViewOption),
                (show, view) => show ? view == SelectedBlfViewOption.FullName ? SidePanelSize.Normal : SidePanelSize.Small : SidePanelSize.None);

        this.WhenActivated(subscriptions =>
        {
            // BlfPanel only follows the settings while the view is active, unlike ShowBlfPanel
            // which is bound outside activation.
            sidePanelSizeOptionStream
                .ToPropertyEx(this, vm => vm.BlfPanel)
                .DisposeWith(subscriptions);

            // Recomputed on every option emission, so a change to either setting updates BlfPanel
            // and BlfPanelSize together.
            sidePanelSizeOptionStream.Select(option => { var size = 0; GetSidePanelSize(option, ref size); return size; })
                .ToPropertyEx(this, vm => vm.BlfPanelSize)
                .DisposeWith(subscriptions);
            
            // SwitchMap unsubscribes the previous profile's inner pipeline on every profile
            // change, so the old profile's fetch, bindings and item streams stop before the new
            // ones start.
            _profileRegistry.GetActiveProfileStream()
                .SwitchMap(profile =>
                {
                    // With no active profile the source is emptied and Items gets an empty
                    // collection rather than null, and nothing else is subscribed for this
                    // emission.
                    if (profile == null)
                    {
                        _blfSource.Clear();
                        Items = new ReadOnlyObservableCollection<BlfItem>(new ObservableCollection<BlfItem>());
                        return Observable.Empty<Unit>();
                    }
                    
                    //We can apply the paging algorithm at one place here,
                    //instead of doing it in the extension service individually.
                    //Since this algorithm is identical at several places (LogsService too).
                    //We can provide the whole list from the service.
                    var fetchSrc = _blfService.GetBlfsStream(profile.Guid)
                        .Do(list =>
                        {
                            // Each list from the service is diffed into the shared source; the
                            // result is reduced to Unit so it can be merged with the item pipeline
                            // below.
                            _blfSource.EditDiff(list);
                        }).Select(_ => Unit.Default);
                    
                    // These three streams are shared by every item on the page;
                    // Replay(1).RefCount() keeps one upstream subscription for all items and gives
                    // each newly created item the latest list at once.
                    var parkingsStream = _sharedParkingService.GetSharedParkingsStream(profile.Guid).Replay(1).RefCount();
                    var extensionsStream = _extensionService.GetExtensionsStream(profile.Guid).Replay(1).RefCount();
                    var fwProfilesStream = _fwProfileService.GetFwProfilesStream(profile.Guid).Replay(1).RefCount();
                    
                    // Follows the connected session: each new session replaces the previous inner
                    // subscription, a null session contributes nothing, and the last-first name
                    // flag is deduplicated and replayed for the title streams.
                    var familyNameFirstStream = _myPhoneManager.ConnectedSessionOrErrorStream(profile.Guid)
                        .SwitchMap(session =>
                            session == null
                                ? Observable.Empty<bool>()
                                : session.State.SystemParametersStream.Select(sysSettings => sysSettings.IsLastFirst))
                        .DistinctUntilChanged()
                        .Replay(1)
                        .RefCount();
                    // Not replayed here, so each item subscribes to the setting itself.
                    var blfViewOptionStream = settingsService.Get(SettingsRegistry.BlfViewOption);

                    // Sorting happens before paging, so page boundaries follow BlfComparer order.
                    // The first title stream is fixed to FullName while the second follows the
                    // setting; the boolean is true for even positions, and the last stream is true
                    // for even positions under FullName and for odd ones otherwise (position 4:
                    // true with FullName, false with Initials). DisposeMany disposes items that
                    // leave the page; Bind resets the collection when a change set exceeds 25
                    // changes.
                    var itemsStream = _blfSource.Connect()
                        .Sort(BlfComparer.Instance, SortOptions.None, resetThreshold: 50)
                        .Page(pageStream)
                        .Transform(blf =>
                            new BlfItem(blf,
                                GetTitleStream(blf, familyNameFirstStream, Observable.Return(SelectedBlfViewOption.FullName), fwProfilesStream),
                                GetTextStatusStream(blf, extensionsStream),
                                GetTitleStream(blf, familyNameFirstStream, blfViewOptionStream, fwProfilesStream),
                                GetColorStream(blf, parkingsStream, extensionsStream, colorSchemeProvider.ColorSchemeStream),
                                blf.PositionIdx % 2 == 0,
                                blfViewOptionStream.Select(option =>
                                    option == SelectedBlfViewOption.FullName
                                        ? blf.PositionIdx % 2 == 0
                                        : blf.PositionIdx % 2 != 0)))
                        .DisposeMany()
                        .ObserveOn(schedulerProvider.Main)
                        .Bind(out _items, 25);
                    
                    // Bind assigned _items synchronously above, so the previous profile's items
                    // are disposed before Items points to the new collection.
                    Items?.DisposeAll();
                    Items = _items;
                    
                    // Merging keeps the fetch and the binding subscribed together for as long as
                    // this profile is active; an error from either ends the outer subscription,
                    // whose error handler only logs it.
                    return fetchSrc.Merge(itemsStream.Select(_ => Unit.Default));
                })
                .Subscribe(_ => { }, e => _logger.Error(e, "Items stream failed"), () =>
                {
                    // When the profile stream completes, the current items are disposed and Items
                    // becomes null.
                    Items?.DisposeAll();
                    Items = null;
                })
                .DisposeWith(subscriptions);

            // Page count is ceiling(count / pageSize): 25 keys at page size 12 give 3 pages, and 0
            // keys give 0. The page-size stream already excludes 0, so the division never uses a
            // zero size.
            _blfSource.CountChanged
                .CombineLatest(pageSizeStream, (x,y) => (count: x, pageSize: y))
                .Select(items => (int)Math.Ceiling((double)items.count / (double)items.pageSize))
                .ObserveOn(schedulerProvider.Main)
                .ToPropertyEx(this, vm => vm.NumberOfPages)
                .DisposeWith(subscriptions);
            
            // Also feeds the shared source from the active profile: an empty list clears it when
            // there is no profile, otherwise each distinct list from the service is diffed in.
            _profileRegistry.GetActiveProfileStream()
                .SwitchMap(profile => profile == null 
                    ? Observable.Return(ReadOnlyList<IBlf>.Empty) 
                    : _blfService.GetBlfsStream(profile.Guid))
                .DistinctUntilChanged()
                .Subscribe(blfs =>
                {
                    _blfSource.EditDiff(blfs);
                }).DisposeWith(subscriptions);
        });
        
        // Each execution runs ProcessBlfActivation for the activated item, and the command stays
        // executing until the returned observable completes.
        ActivateBlfCommand = ReactiveCommand.CreateFromObservable<BlfItem, Unit>(ProcessBlfActivation);
        ConfigureBlfCommand = ReactiveCommand.Create(() =>
        {
            // Takes no parameter and only opens the BLF editor destination through the link
            // runner.
            webclientLinkRunner.Run(IWebclientLinkRunner.Destination.BlfEditor);
        });
    }
    
    /// <summary>
    /// Backed by the ToPropertyEx call in the constructor, which is outside WhenActivated, so it
    /// updates whether or not the view is active.
    /// </summary>
    [ObservableAsProperty]
    public bool ShowBlfPanel { get; }
    
    [ObservableAsProperty]
    public SidePanelSize BlfPanel { get; }
    
    [ObservableAsProperty]
    public int BlfPanelSize { get; }
    
    /// <summary>
    /// Only the profile pipeline sets it: an empty collection with no profile, the bound page for a
    /// profile, and null after the pipeline completes.
    /// </summary>
    [Reactive]
    public ReadOnlyObservableCollection<BlfItem> Items { get; private set; }
    
    /// <summary>
    /// A size of 0 is ignored downstream, and repeating the current size triggers no new page
    /// request.
    /// </summary>
    public void SetPageSize(int pageSize)
    {
        _pageSizeSubj.OnNext(pageSize);
    }
    
    /// <summary>
    /// Zero-based page number read by the paging pipeline; nothing here clamps it against
    /// NumberOfPages.
    /// </summary>
    [Reactive]
    public int PageIndex { get; set; }
    
    [ObservableAsProperty]
    public int NumberOfPages { get; }
    
    public ICommand ActivateBlfCommand { get; set; }
    
    public ICommand ConfigureBlfCommand { get; set; }

    /// <summary>
    /// Keys with names re-emit whenever the view option or the name-order flag changes. Empty and
    /// line keys give a single empty string, and shared parkings give their number. Any other key
    /// type throws when the stream is built, which happens inside the Transform above.
    /// </summary>
    private IObservable<string> GetTitleStream(IBlf blf,
        IObservable<bool> familyNameFirstStream,
        IObservable<SelectedBlfViewOption> blfViewOptionStream,
        IObservable<ReadOnlyList<FwProfile>> fwProfilesStream)
    {
        // Emits only after both inputs have a value; the name-order flag emits nothing without a
        // connected session, so named keys get no title until one connects.
        var view = Observable.CombineLatest(
            blfViewOptionStream,
            familyNameFirstStream,
            (selectedBlfViewOption, fnln) => (selectedBlfViewOption, fnln));
        
        return blf switch
        {
            IBlf.Empty or IBlf.Line => Observable.Return(string.Empty),
            
            IBlf.SpeedDial speedDial => view.Select(setting 
                => FormatBlfName(setting.fnln, speedDial.FirstName, speedDial.LastName, speedDial.Number, setting.selectedBlfViewOption)),
            
            IBlf.Blf realBlf =>  view.Select(setting 
                => FormatBlfName(setting.fnln, realBlf.FirstName, realBlf.LastName, realBlf.Number, setting.selectedBlfViewOption)),
            
            IBlf.CustomSpeedDial customSpeedDial =>  view.Select(setting 
                => FormatBlfName(setting.fnln, customSpeedDial.FirstName, customSpeedDial.LastName, customSpeedDial.Number, setting.selectedBlfViewOption)),
            
            IBlf.SharedParkingBlf sharedParking => Observable.Return(sharedParking.ParkingNumber),
            
            IBlf.AgentQueueLogin agentQueueLogin 
                => blfViewOptionStream.Select(option =>
                {
                    if (agentQueueLogin.isLoggedIn)
                    {
                        return option == SelectedBlfViewOption.FullName
                            ? _locService.GetString("t_LoginToQueue/Text")
                            : "Login";
                    }

                    return option == SelectedBlfViewOption.FullName
                        ? _locService.GetString("t_LogoutFromQueue/Text")
                        : "Logout";
                }),
            
            IBlf.FwStatusChange fwProfileBlf => blfViewOptionStream.CombineLatest(fwProfilesStream,
                    (option, profiles) => (option, profiles))
                .Select(fwProfilesView =>
                {
                    // Finds the forwarding profile whose type equals the key's target; when none
                    // matches the title is empty. FullName shows the profile's own name, and other
                    // options show the short display name for the type.
                    var fwProfile = fwProfilesView.profiles.FirstOrDefault(fwProfile => fwProfile.Type == fwProfileBlf.DesiredFwStatus);
                    if (fwProfile == null)
                    {
                        return string.Empty;
                    }
                    
                    return fwProfilesView.option switch
                    {
                        SelectedBlfViewOption.FullName => fwProfile.Name,
                        _ => FwProfileParserImpl.GetShortDisplayName(fwProfile.Type)
                    };
                })
                .DistinctUntilChanged(),
            
            _ => throw new Exception("Unknown BLF type"),
        };
    }

    /// <summary>
    /// Empty and line keys complete without action; an unknown key type throws when the command
    /// executes rather than when the item is built.
    /// </summary>
    private IObservable<Unit> ProcessBlfActivation(BlfItem blfItem)
    {
        return blfItem.Blf switch
        {
            IBlf.Blf realBlf => ProcessBlfAction(
                realBlf.Number,
                blfItem.Title,
                realBlf.Profile,
                blfItem.ExtStatus),
            
            IBlf.SpeedDial speedDial => ProcessMakeCall(
                speedDial.Number,
                blfItem.Title),
            
            IBlf.CustomSpeedDial customSpeedDial => ProcessMakeCall(
                customSpeedDial.Number,
                blfItem.Title),
            
            IBlf.SharedParkingBlf sharedParking => ConnectToSharedParking(
                sharedParking.ParkingNumber),
            
            IBlf.FwStatusChange fwProfileAction => SelectFwProfile(
                fwProfileAction.DesiredFwStatus),

            IBlf.AgentQueueLogin queueLoginAction 
                => ChangeQueueLoginStatus(queueLoginAction.isLoggedIn),

            IBlf.Empty or IBlf.Line => Observable.Empty<Unit>(),
            
            _ => throw new Exception($"Unknown BLF type {blfItem.Blf}")
        };
    }

    /// <summary>
    /// Matches a connection owned by the extension with this number, excluding one whose other
    /// party is named "Barge In".
    /// </summary>
    private static bool ConnectionFilter(LocConnection lc, string number)
        => lc.Owner.Dn == number
           && lc.Owner.Type == NumberType.Extension
           && lc.Other.Name != "Barge In";
    
    private IObservable<Unit> ProcessBlfAction(
        string number,
        string name,
        string profileGuid,
        ExtensionStatusType? extensionStatusType)
    {
        // Only a ringing extension leads to a pickup; any other status, including null, places a
        // BLF call to the number instead.
        if (extensionStatusType == ExtensionStatusType.Ringing)
        {
            // Takes one session and one snapshot of all connections, picks the first matching
            // connection, then on the main scheduler obtains access rights, picks the call up and
            // opens the dialer. No matching connection completes without action, and any error is
            // logged and turned into completion.
            return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
                .ObserveOn(_schedulerProvider.Single)
                .Take(1)
                .SwitchMap(session =>
                {
                    return session.State.AllConnections.Connect()
                            .ToCollection()
                            .Take(1)
                            .Select(collection => collection.FirstOrDefault(x => ConnectionFilter(x, number)))
                            .ObserveOn(_schedulerProvider.Main)
                            .SwitchMap(activeConnection =>
                            {
                                if (activeConnection == null)
                                {
                                    return Observable.Empty<Unit>();
                                }

                                return GetConnectionRight(activeConnection, session)
                                    .SwitchMap(lcWithRights => _callManager.PickUp(profileGuid, lcWithRights))
                                    .Do(_ => _navigationService.NavigateToDialer());
                            });
                })
                .OnErrorComplete(e => _logger.Error(e, "ProcessBlfAction failed"));
        }
        
        return ProcessMakeCall(number, name);
    }

    private IObservable<LocConnection> GetConnectionRight(LocConnection lc, IMyPhoneSession session)
    {
        var request = new RequestConnectionAccessRights
        {
            LocalConnectionId = lc.Id,
        };

        // When the user's own extension owns the connection it is returned unchanged. Otherwise
        // the server is asked for access rights, and the connection is copied with the returned
        // capability mask as its capability set.
        return session.State.MyInfoStream.Take(1)
            .SwitchMap((MyExtensionInfo myInfo) =>
            {
                if (myInfo.Number == lc.Owner.Number)
                {
                    return Observable.Return(lc);
                }

                return session.PerformRequest(request.ToGm())
                    .ObserveOn(_schedulerProvider.Single)
                    .Select(gm => lc with { CapabilitiesSet = (LocConnection.Capabilities)gm.ConnectionCapabilityMask.ConnectionCapabilities });
            });
    }
    
    private IObservable<Unit> ProcessMakeCall(string number, string name)
    {
        // Wraps MakeBlfCall in an empty Unit observable so it fits the command's return type.
        return RxExtensions.EmptyFromAction(() => { _dialerModel.MakeBlfCall(number, name); });
    }
    
    private IObservable<ExtensionStatus> GetTextStatusStream(IBlf blf,
        IObservable<ReadOnlyList<Extension>> extStream)
    {
        // Only real BLF keys get a status. The extension list is searched by full number, and each
        // new list switches to a fresh status stream for the matching extension; a missing
        // extension or any other key type emits null.
        if (blf is IBlf.Blf realBlf)
        {
            var statusSrc = extStream.SwitchMap(extensions =>
            {
                var ext = extensions.FirstOrDefault(ext => ext.FullNumber == realBlf.Number);
                if (ext == null)
                {
                    return Observable.Return<ExtensionStatus?>(null);
                }
                
                return _extensionService.GetExtensionStatusStream(realBlf.Profile, ext, true);
            })
            .ObserveOn(_schedulerProvider.Main);
            
            return statusSrc;
        }
        
        return Observable.Return<ExtensionStatus?>(null);
    }
    
    private IObservable<BlfColor> GetColorStream(
        IBlf blf,
        IObservable<ReadOnlyList<SharedParking>> spStream,
        IObservable<ReadOnlyList<Extension>> extStream,
        IObservable<StatusColorScheme> colorSchemeStream)
    {
        // Speed dials are always green and empty or line keys always grey. Agent queue keys blink
        // green when logged in and otherwise show the blinking inactive colour.
        return blf switch
        {
            IBlf.SpeedDial or IBlf.CustomSpeedDial
                => Observable.Return(BlfColor.Green),
            
            IBlf.Blf realBlf
                => extStream
                    .CombineLatest(colorSchemeStream,
                        (extensions, scheme) =>
                        {
                            // An extension missing from the list is grey; otherwise the colour
                            // comes from the status type derived from forwarding profile, busy,
                            // registered and ringing flags. Example: busy gives Yellow, and custom
                            // available gives LightGreen on the dark scheme and DarkGreen
                            // otherwise. An unmapped status type throws inside the stream.
                            var ext = extensions.FirstOrDefault(ext => ext.FullNumber == realBlf.Number);
                            if (ext == null)
                            {
                                return BlfColor.Grey;
                            }
                            
                            var extType = _extensionService.GetExtStatusType(
                                ext.FwProfileType,
                                ext.IsBusy,
                                ext.IsRegistered,
                                ext.IsRinging);

                            return extType switch
                            {
                                ExtensionStatusType.Ringing => BlfColor.BlinkingRed,
                                ExtensionStatusType.Busy => BlfColor.Yellow,
                                ExtensionStatusType.CustomAway => scheme == StatusColorScheme.Dark
                                    ? BlfColor.LightBlue
                                    : BlfColor.DarkBlue,
                                ExtensionStatusType.Unknown => BlfColor.Grey,
                                ExtensionStatusType.Away => BlfColor.Orange,
                                ExtensionStatusType.Available => BlfColor.Green,
                                ExtensionStatusType.Dnd => BlfColor.Red,
                                ExtensionStatusType.CustomAvailable => scheme == StatusColorScheme.Dark
                                    ? BlfColor.LightGreen
                                    : BlfColor.DarkGreen,
                                _ => throw new NotImplementedException()
                            };
                        })
                    .DistinctUntilChanged()
                    .ObserveOn(_schedulerProvider.Main),
            
            IBlf.SharedParkingBlf sp
                => spStream.Select(parkings =>
                    {
                        // A parking missing from the list is grey, one with no waiting calls is
                        // green, and one with any waiting call is yellow.
                        var parking = parkings.FirstOrDefault(x => x.Number == sp.ParkingNumber);
                        if (parking == null)
                        {
                            return BlfColor.Grey;
                        }
                        
                        if (parking.WaitingCalls.IsEmpty())
                        {
                            return BlfColor.Green;
                        }
                        
                        return BlfColor.Yellow;
                    })
                    .DistinctUntilChanged(),
            
            IBlf.Empty or IBlf.Line => Observable.Return(BlfColor.Grey),
            
            IBlf.AgentQueueLogin agentQueueLogin => Observable.Return(agentQueueLogin.isLoggedIn ? BlfColor.BlinkingGreen : BlfColor.BlinkingInactive),
            
            IBlf.FwStatusChange fwProfileBlf =>
                colorSchemeStream.Select(scheme => fwProfileBlf.DesiredFwStatus switch
                {
                    FwProfileType.Available => BlfColor.Green,
                    FwProfileType.Away => BlfColor.Orange,
                    FwProfileType.Dnd => BlfColor.Red,
                    
                    FwProfileType.CustomAvailable => scheme == StatusColorScheme.Dark
                        ? BlfColor.LightGreen
                        : BlfColor.DarkGreen,
                    
                    FwProfileType.CustomAway => scheme == StatusColorScheme.Dark
                        ? BlfColor.LightBlue
                        : BlfColor.DarkBlue,

                    _ => throw new Exception($"Unknown fwProfile change {fwProfileBlf}")
                }),

            _ => throw new Exception("Unknown BLF type"),
        };
    }
    
    private IObservable<Unit> SelectFwProfile(FwProfileType fwProfileType)
    {
        // Goes through PerformRequest, so a missing active profile does nothing and a failure is
        // logged and ends the command normally.
        return PerformRequest(profileGuid =>
        {
            return _fwProfileService.SelectFwProfileByType(profileGuid, fwProfileType);
        }, "Failed to change fw profile");
    }
    
    private IObservable<Unit> ChangeQueueLoginStatus(bool isLoggedIn)
    {
        // Reads the active profile once and completes silently without one; the queue result is
        // converted to Unit with a handler that logs a failure.
        return _profileRegistry.GetActiveProfileStream().Take(1)
            .SwitchMap(currentProfile =>
            {
                if (currentProfile == null)
                {
                    return Observable.Empty<Unit>();
                }

                return _queueService
                    .SetLoggedInStatus(currentProfile.Guid, isLoggedIn)
                    .UnwrapAsUnit(
                        ex =>
                        {
                            _logger.Error(ex, "Failed to change queue login status");
                        }
                    );
            });
    }
    
    /// <summary>
    /// Calls the parking when it holds waiting calls; otherwise it moves the currently selected
    /// call into the parking. A missing parking, no selected call or a missing capability ends
    /// without action.
    /// </summary>
    private IObservable<Unit> ConnectToSharedParking(string sharedParkingNumber)
    {
        return PerformRequest(profileGuid =>
        {
            return _sharedParkingService.GetSharedParkingsStream(profileGuid)
                .Take(1)
                .SwitchMap(parkings =>
                {
                    var parking = parkings.FirstOrDefault(a => a.Number == sharedParkingNumber);
                    if (parking == null)
                    {
                        _logger.Warning("Failed to process a click on {SpNumber} - shared parking not found",
                            sharedParkingNumber);
                        return Observable.Empty<Unit>();
                    }

                    // The null-conditional check makes a null WaitingCalls list count as having no
                    // waiting calls.
                    if (parking.WaitingCalls?.IsNotEmpty() == true)
                    {
                        return RxExtensions.EmptyFromAction(() =>
                        {
                            _dialerModel.MakeCall(parking.Number, parking.Name);
                        });
                    }
                    
                    return _callSelector.SelectedCallStream
                        .Take(1)
                        .SwitchMap(call =>
                        {
                            if (call == null)
                            {
                                return Observable.Empty<Unit>();
                            }

                            // Zip pairs the first call state with the first capability set, so the
                            // decision is made once and the stream completes. A ringing call is
                            // diverted to the raw parking number when diverting is allowed; any
                            // other call is transferred to the sanitized number when transfer is
                            // allowed.
                            return call.GetCallStateStream().Take(1).Zip(call.GetCallCapabilities().Take(1),
                                (state, capabilities) =>
                                {
                                    if (state.Status == CallStatus.Ringing)
                                    {
                                        if (capabilities.CanDivertToSharedParking)
                                        {
                                            call.DivertTo(parking.Number);
                                        }
                                    }
                                    else if(capabilities.CanTransfer)
                                    {
                                        call.Transfer(_numberSanitizer.SanitizeNumber(parking.Number));
                                    }
                                    
                                    return Unit.Default;
                                });
                        });
                });
        }, "Failed to call to the shared parking {SharedParkingName}");
    }
    
    /// <summary>
    /// Reads the active profile once and does nothing without one. Otherwise it runs the producer
    /// with the profile's GUID and turns any error into a logged completion using the given
    /// message.
    /// </summary>
    private IObservable<Unit> PerformRequest(
        Func<string, IObservable<Unit>> streamProducer,
        string failureMessage)
    {
        return _profileRegistry.GetActiveProfileStream().Take(1)
            .SwitchMap(profile =>
            {
                if (profile == null)
                {
                    return Observable.Empty<Unit>();
                }
                
                return streamProducer
                    .Invoke(profile.Guid)
                    .OnErrorComplete(e =>
                    {
                        _logger.Error(e, failureMessage);
                    });
            });
    }
    
    private static string FormatBlfName(bool isFamilyNameFirst, string firstName, string lastName, string number,
        SelectedBlfViewOption selectedBlfViewOption)
    {
        // When both name parts are null or empty, the number is shown, whatever the view option.
        if (string.IsNullOrEmpty(firstName) && string.IsNullOrEmpty(lastName))
        {
            return number;
        }
        
        // FullName leaves the name order to Name.FormatName; Initials takes one letter per part;
        // any other option throws.
        return selectedBlfViewOption switch
        {
            SelectedBlfViewOption.FullName => Name.FormatName(isFamilyNameFirst, firstName, lastName),
            SelectedBlfViewOption.Initials => TakeInitials(isFamilyNameFirst, firstName, lastName),
            _ => throw new NotImplementedException()
        };
    }

    /// <summary>
    /// Takes the first character of each part. For example, a first name starting with A and a last
    /// name starting with B give "AB", or "BA" when the family name comes first.
    /// </summary>
    private static string TakeInitials(bool isFamilyNameFirst, string firstName, string lastName)
    {
        var first = firstName.FirstOrDefault().ToString();
        var last = lastName.FirstOrDefault().ToString();

        return isFamilyNameFirst ? last + first : first + last;
    }

    /// <summary>
    /// The panel's width in the main window (BlfsVm.Windows.cs); off Windows there is no window and it stays 0.
    /// </summary>
    static partial void GetSidePanelSize(SidePanelSize option, ref int size);
}
