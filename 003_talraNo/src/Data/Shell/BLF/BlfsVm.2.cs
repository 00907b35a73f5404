/*
 * Builds a paged, per-profile list of BLF panel items and runs the action behind each one when it
 * is clicked. The constructor wires reactive pipelines that run while the view is active. The
 * active profile's BLF list feeds `_blfSource`, which is sorted, cut to the requested page and
 * turned into `BlfItem`s with title and colour streams. Those streams come from extension,
 * parking, forwarding-profile and system-parameter streams. A view must call `SetPageSize` with a
 * non-zero size before any page or page count is produced. `ActivateBlfCommand` sends a clicked
 * item to a handler chosen by its BLF kind, resolving the active profile or session at click time.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer;
using _talraNo.Data.Extensions;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Queues;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.SharedParkings;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using MyPhone.Notifications.Extensions;
using MyExtensionInfo = MyPhone.Notifications.MyExtensionInfo;
using RequestConnectionAccessRights = MyPhone.Notifications.RequestConnectionAccessRights;
using ResponseSystemParameters = MyPhone.Notifications.ResponseSystemParameters;
using DynamicData;
using _talraNo.Data.Panel;
using _talraNo.Data.Network.MyPhone.State;

namespace _talraNo.Data.Shell.BLF;

/// <summary>
/// View model behind the BLF side panel. It keeps a single mutable source list of BLFs and
/// republishes the visible page as `Items`, plus panel sizing taken from settings.
/// </summary>
public class BlfsVm : ReactiveObject, IActivatableViewModel
{
    private readonly IProfileRegistry                      _profileRegistry;
    private readonly IBlfService                           _blfService;
    private readonly ISchedulerProvider                    _schedulerProvider;
    private readonly ILocalizationService                  _locService;
    private readonly IFwProfilesService                    _fwProfileService;
    private readonly ILogger                               _logger;
    private readonly IDialerModel                          _dialerModel;
    private readonly IQueuesService                        _queueService;
    private readonly ISharedParkingService                 _sharedParkingService;
    private readonly IExtensionsService                    _extensionService;
    private readonly ICallSelector                         _callSelector;
    private readonly IMyPhoneManager                       _myPhoneManager;
    private readonly ILocalConnectionService               _localConnectionService;
    /// <summary>
    /// Holds the active profile's BLFs. It is updated with `EditDiff`, so unchanged entries stay in
    /// place and only differences reach the paged, transformed view.
    /// </summary>
    private readonly SourceList<IBlf>                      _blfSource = new();
    /// <summary>
    /// Seeded with 0, which every consumer filters out. Nothing is paged or counted until
    /// `SetPageSize` pushes a positive size.
    /// </summary>
    private readonly BehaviorSubject<int>                  _pageSizeSubj      = new(0);
    [ObservableAsProperty] public   bool                   ShowBlfPanel       { get; }
    [ObservableAsProperty] public   SidePanelSize          BlfPanel           { get; }
    [ObservableAsProperty] public   int                    BlfPanelSize       { get; }
    /// <summary>
    /// Replaced wholesale whenever the active profile changes. The elements of the previous
    /// collection are disposed before the swap, and the property is set to null when the items
    /// pipeline completes.
    /// </summary>
    [Reactive]             public   ReadOnlyObservableCollection<BlfItem>? Items { get; set; }
    /// <summary>
    /// Zero-based page index, bound two-way by the view. It is converted to DynamicData's one-based
    /// page number in the page stream.
    /// </summary>
    [Reactive]             public   int                                    PageIndex { get; set; }
    [ObservableAsProperty] public   int                                    NumberOfPages { get; }
    public                          ICommand                                ActivateBlfCommand { get; set; }
    /// <summary>
    /// Backing collection filled by `Bind` in the items pipeline. It is assigned to `Items` right
    /// after each rebinding.
    /// </summary>
    private                         ReadOnlyObservableCollection<BlfItem>?  _items;
    private readonly                ActiveCallsHandler                      _activeCallsHandler;
    
    public ViewModelActivator Activator { get; } = new();

    /// <summary>
    /// Only stores the dependencies and builds the streams here. Profile-dependent subscriptions
    /// start in `WhenActivated`, while `ShowBlfPanel` is bound once for the lifetime of the object.
    /// </summary>
    public BlfsVm(ISettingsService       settingsService, IProfileRegistry             profileRegistry, IBlfService      blfService, ISchedulerProvider schedulerProvider,
                  ILocalizationService   locService,      IFwProfilesService          fwProfileService,
                  ILoggerFactory         loggerFactory,   IDialerModel dialerModel,  IQueuesService    queueService,
                  ISharedParkingService  sharedParkingService, IExtensionsService extensionService, 
                  IMyPhoneManager myPhoneManager, ICallSelector callSelector, ILocalConnectionService localConnectionService,
                  ActiveCallsHandler activeCallsHandler)
    {
        _profileRegistry = profileRegistry;
        _blfService = blfService;
        _schedulerProvider = schedulerProvider;
        _locService         = locService;
        _fwProfileService   = fwProfileService;
        _logger             = loggerFactory.Get<BlfsVm>();
        _dialerModel        = dialerModel;
        _queueService       = queueService;
        _sharedParkingService = sharedParkingService;
        _extensionService = extensionService;
        _callSelector = callSelector;
        _myPhoneManager = myPhoneManager;
        _localConnectionService             = localConnectionService;
        _activeCallsHandler                 = activeCallsHandler;
        
        // `Replay(1).RefCount()` shares one subscription to the size subject between the page
        // stream and the page-count stream. A late subscriber still gets the last accepted size.
        // Zero and repeated sizes are dropped.
        var pageSizeStream = _pageSizeSubj
           .Where(pageSize => pageSize != 0)
           .DistinctUntilChanged()
           .Replay(1)
           .RefCount();
           
        // Emits a `PageRequest` only after both a page index and a non-zero page size are known.
        // For example, `PageIndex` 2 with size 12 becomes `PageRequest(3, 12)`, because `Page`
        // counts from 1.
        var pageStream = this
           .WhenValueChanged(vm => vm.PageIndex)
           .DistinctUntilChanged()
           .CombineLatest(pageSizeStream, (x, y) => (x, y))
           .Select(x => new PageRequest(x.Item1 + 1, x.Item2))
           .Do(pageRequest => _logger.Verbose("Requested page {PageIndex}, page size {PageSize}",
                                              pageRequest.Page, pageRequest.Size));
        settingsService.Get(SettingsRegistry.ShowBlfPanel).ToPropertyEx(this, vm => vm.ShowBlfPanel);
        // Panel size rule: if hidden, `None`; if shown with the `FullName` view option, `Normal`;
        // if shown with any other view option, `Small`.
        var sidePanelSizeOptionStream = settingsService.Get(SettingsRegistry.ShowBlfPanel)
           .CombineLatest(settingsService.Get(SettingsRegistry.BlfViewOption),
                          (show, view) => show
                              ? view == SelectedBlfViewOption.FullName
                                    ? SidePanelSize.Normal
                                    : SidePanelSize.Small
                              : SidePanelSize.None);
        // Everything registered in this callback is disposed when the view deactivates.
        // Reactivation rebuilds the pipelines from scratch.
        this.WhenActivated(subscriptions =>
        {
            sidePanelSizeOptionStream.ToPropertyEx(this, vm => vm.BlfPanel)
               .DisposeWith(subscriptions);
            // Converts the panel option into a numeric size through `MainWindow.GetSidePanelSize`,
            // so the view can size the panel directly.
            sidePanelSizeOptionStream
               .Select(option => MainWindow.GetSidePanelSize(option))
               .ToPropertyEx(this, vm => vm.BlfPanelSize)
               .DisposeWith(subscriptions);
            // `SwitchMap` drops the previous profile's BLF, parking, extension and session
            // subscriptions as soon as another profile, or null, becomes active.
            _profileRegistry.GetActiveProfileStream()
               .SwitchMap(profile =>
               {
                   // With no active profile, the source is emptied and `Items` becomes an empty
                   // collection, so the panel shows nothing instead of stale entries.
                   if (profile == null)
                   {
                       _blfSource.Clear();
                       Items = new ReadOnlyObservableCollection<BlfItem>(new ObservableCollection<BlfItem>());
                       return Observable.Empty<Unit>();
                   }

                   // Each emitted list is diffed into `_blfSource`. This only happens while the
                   // merged stream below is subscribed.
                   var blfsStream = _blfService.GetBlfsStream(profile.GUID)
                                               .Do(list => _blfSource.EditDiff(list));
                   // The parking, extension and forwarding-profile streams are replayed and
                   // ref-counted. Every `BlfItem` built for this profile shares one upstream
                   // subscription and receives the latest list at once.
                   var parkingsStream = _sharedParkingService.GetSharedParkingsStream(profile.GUID)
                                                             .Replay(1)
                                                             .RefCount();
                   var extensionsStream = _extensionService.GetExtensionsStream(profile.GUID)
                                                           .Replay(1)
                                                           .RefCount();
                   var fwProfilesStream = _fwProfileService.GetFwProfilesStream(profile.GUID)
                                                          .Replay(1)
                                                          .RefCount();
                   // Tracks the system's last-name-first setting for this profile. While there is
                   // no session, the inner stream is empty, so name-based titles wait until system
                   // parameters arrive.
                   var familyNameFirstStream = _myPhoneManager.ConnectedSessionOrErrorStream(profile.GUID)
                                                              .SwitchMap(session =>
                                                              {
                                                                  if (session == null)
                                                                  {
                                                                      return Observable.Empty<bool>();
                                                                  }
                                                                  return session.State.SystemParametersStream
                                                                                .Select(sysSettings => sysSettings.IsLastFirst);
                                                              })
                                                              .DistinctUntilChanged()
                                                              .Replay(1)
                                                              .RefCount();
                   // The view option is read again per item so short titles follow the setting
                   // live.
                   var blfViewOptionStream = settingsService.Get(SettingsRegistry.BlfViewOption);
                   // Pipeline: sort the whole list with `BlfComparer`, take the current page, then
                   // build one `BlfItem` per BLF. Each item gets a full-name title, a title that
                   // follows the view option, a colour stream and two layout flags derived from
                   // `PositionIdx` parity. Removed items are disposed by `DisposeMany`, and
                   // changes are marshalled to the main scheduler before binding.
                   var stream = _blfSource.Connect()
                                          .Sort(BlfComparer.Instance)
                                          .Page(pageStream)
                      .Transform(blf
                                     => new BlfItem(blf,
                                                    GetTitleStream(blf, familyNameFirstStream, Observable.Return(SelectedBlfViewOption.FullName),
                                                                   fwProfilesStream),
                                                    GetTitleStream(blf, familyNameFirstStream, blfViewOptionStream,
                                                                   fwProfilesStream),
                                                    GetColorStream(blf, parkingsStream, extensionsStream),
                                                    blf.PositionIdx % 2 == 0,
                                                    blfViewOptionStream.Select(
                                                        option => option == SelectedBlfViewOption.FullName
                                                                      ? blf.PositionIdx % 2 == 0
                                                                      : blf.PositionIdx % 2 != 0)
                                                   ),
                                 false
                                    )
                                          .DisposeMany()
                                          .ObserveOn(_schedulerProvider.Main)
                                          .Bind(out _items);
                   // Disposes the elements of the collection currently shown before replacing it
                   // with the freshly bound one.
                   Items?.DisposeAll();
                   Items = _items;
                   // Merging both streams keeps the source feed and the bound page alive together
                   // for as long as this profile stays active. Their values are discarded.
                   return blfsStream.Select(_ => Unit.Default)
                                    .Merge(stream.Select(_ => Unit.Default));
               })
               .Subscribe(_ => { },
                          e => _logger.Error(e, "Items stream failed"),
                          () =>
                          {
                              Items?.DisposeAll();
                              Items = null;
                          })
               .DisposeWith(subscriptions);
            // Page count is the ceiling of item count divided by page size. For example, 25 BLFs
            // with size 12 gives ceil(2.08) = 3, and 0 BLFs gives 0. Because zero sizes are
            // filtered out upstream, the division never uses 0.
            _blfSource.CountChanged
                      .CombineLatest(pageSizeStream, (x, y) => (x, y))
                      .Select(items => (int)Math.Ceiling(items.Item1 / (double)items.Item2))
                      .ObserveOn(_schedulerProvider.Main)
                      .ToPropertyEx(this, vm => vm.NumberOfPages)
                      .DisposeWith(subscriptions);
            // Also writes the active profile's BLF list into `_blfSource`, using an empty list
            // when no profile is active. `DistinctUntilChanged` skips a list that compares equal
            // to the previous one.
            _profileRegistry.GetActiveProfileStream()
                            .SwitchMap(profile => profile != null ? _blfService.GetBlfsStream(profile.GUID) : Observable.Return(ReadOnlyList<IBlf>.Empty))
                            .DistinctUntilChanged()
                            .Subscribe(blfs => _blfSource.EditDiff(blfs))
                            .DisposeWith(subscriptions);
        });
        // The command takes the clicked `BlfItem` and returns the observable chosen by
        // `ProcessBlfActivation`. Handlers complete without a value, and most also absorb their
        // own errors.
        ActivateBlfCommand = ReactiveCommand.CreateFromObservable<BlfItem, Unit>(ProcessBlfActivation);
    }

    /// <summary>
    /// Called by the view with the number of slots it can show. A value of 0 is ignored, and the
    /// same size twice triggers no new page request.
    /// </summary>
    public void SetPageSize(int pageSize) => _pageSizeSubj.OnNext(pageSize);

    // Private

    private IObservable<string> GetTitleStream(IBlf blf, IObservable<bool> familyNameFirstStream, IObservable<SelectedBlfViewOption> blfViewOptionStream,
                                               IObservable<ReadOnlyList<FwProfile>> fwProfilesStream)
    {
        // Pairs the view option with the last-name-first flag. It emits only after both have
        // produced a value, then again whenever either changes.
        var settingStream = blfViewOptionStream.CombineLatest(familyNameFirstStream, (selectedBlfViewOption, fnln) => (selectedBlfViewOption, fnln));

        // Empty and line slots never have a caption.
        if (blf is IBlf.Empty or IBlf.Line)
        {
            return Observable.Return(string.Empty);
        }

        // Name-based kinds format first and last name, falling back to the number. A shared
        // parking shows its number. Queue login shows a localized text in full-name mode and a
        // short literal otherwise, chosen by the desired status. Forwarding-status slots show a
        // profile name. Any other kind throws when the item is built.
        return blf switch
        {
            IBlf.SpeedDial speedDial
                => settingStream.Select(setting => FormatBlfName(setting.fnln, speedDial.FirstName,
                                                                 speedDial.LastName, speedDial.Number,
                                                                 setting.selectedBlfViewOption)),
            IBlf.Blf extensionBlf
                => settingStream.Select(setting => FormatBlfName(setting.fnln, extensionBlf.FirstName,
                                                                 extensionBlf.LastName, extensionBlf.Number,
                                                                 setting.selectedBlfViewOption)),
            IBlf.CustomSpeedDial customBlf
                => settingStream.Select(setting => FormatBlfName(setting.fnln, customBlf.FirstName,
                                                                 customBlf.LastName, customBlf.Number,
                                                                 setting.selectedBlfViewOption)),
            IBlf.SharedParkingBlf sharedParking  => Observable.Return(sharedParking.ParkingNumber),
            IBlf.AgentQueueLogin queueLoginBlf => blfViewOptionStream.Select(option
                                                                    => queueLoginBlf.DesiredLoginStatus == QueueLoginStatus.LoggedOut
                                                                           ? option == SelectedBlfViewOption.FullName
                                                                                 ? _locService.GetString("t_LogoutFromQueue/Text")
                                                                                 : "Logout"
                                                                           : option == SelectedBlfViewOption.FullName
                                                                               ? _locService.GetString(
                                                                                   "t_LoginToQueue/Text")
                                                                               : "Login"),
            IBlf.FwStatusChange fwStatus => blfViewOptionStream.CombineLatest(fwProfilesStream,
                                                                           (option, profiles) => (option, profiles))
                                                            .Select(fwProfilesView =>
                                                            {
                                                                // Takes the first forwarding profile whose type
                                                                // matches the requested status. If none matches, the
                                                                // title is empty. Otherwise it is the profile's name
                                                                // in full-name mode or the parser's short display
                                                                // name otherwise.
                                                                var fwProfile = fwProfilesView.profiles
                                                                   .FirstOrDefault(fwProfile =>
                                                                                       fwProfile.Type == fwStatus
                                                                                          .DesiredFwStatus);
                                                                return fwProfile == null
                                                                           ? string.Empty
                                                                           : fwProfilesView.option ==
                                                                             SelectedBlfViewOption.FullName
                                                                               ? fwProfile.Name
                                                                               : FwProfileParserImpl
                                                                                  .GetShortDisplayName(
                                                                                       fwProfile.Type);
                                                            })
                                                            .DistinctUntilChanged(),
            _ => throw new Exception("Unknown BLF type")
        };
    }

    /// <summary>
    /// Dispatches on the BLF kind. Extension BLFs may pick up a ringing call, speed dials dial
    /// directly, parkings park or retrieve, and status slots change forwarding profile or queue
    /// login. Empty and line slots do nothing, and unknown kinds throw.
    /// </summary>
    private IObservable<Unit> ProcessBlfActivation(BlfItem blfItem)
    {
        var blf = blfItem.Blf;
        return blf switch
        {
            IBlf.Blf extensionBlf => ProcessBlfAction(extensionBlf.Number, blfItem.Title, extensionBlf.Profile),
            IBlf.SpeedDial speedDial => ProcessMakeCall(speedDial.Number, blfItem.Title),
            IBlf.CustomSpeedDial customBlf => ProcessMakeCall(customBlf.Number, blfItem.Title),
            IBlf.SharedParkingBlf parkingBlf => ConnectToSharedParking(parkingBlf.ParkingNumber),
            IBlf.FwStatusChange fwStatus => SelectFwProfile(fwStatus.DesiredFwStatus),
            IBlf.AgentQueueLogin queueLoginBlf => ChangeQueueLoginStatus(queueLoginBlf.DesiredLoginStatus),
            IBlf.Empty or IBlf.Line => Observable.Empty<Unit>(),
            _ => throw new Exception($"Unknown BLF type {blf}")
        };
    }

    /// <summary>
    /// Matches a connection owned by the given extension number, with an extension-type owner,
    /// where the other party's name is not "Barge In".
    /// </summary>
    private static bool ConnectionFilter(LocConnection lc, string number)
        => lc.Owner.Dn == number && lc.Owner.Type == NumberType.Extension && lc.Other.Name != "Barge In";

    /// <summary>
    /// Reads the profile's first session on the single scheduler and takes one snapshot of all
    /// connections, keeping the first match for the number. If no matching connection is ringing,
    /// the number is dialled instead. If one is ringing, access rights are fetched first and then
    /// the call is picked up. Errors are logged and the observable completes normally.
    /// </summary>
    private IObservable<Unit> ProcessBlfAction(string number, string name, string profileGuid)
        => _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
                          .ObserveOn(_schedulerProvider.Single)
                          .Take(1)
                          .SwitchMap(session => session.State.AllConnections
                                                       .Connect()
                                                       .ToCollection()
                                                       .Take(1)
                                                       .Select(collection => collection.FirstOrDefault(x => ConnectionFilter(x, number)))
                                                       .ObserveOn(_schedulerProvider.Main)
                                                       .SwitchMap(activeConnection =>
                                                       {
                                                           // A null connection also lands here, since the
                                                           // null-conditional makes the status comparison
                                                           // unequal. Clicking an idle extension simply calls
                                                           // it.
                                                           if (activeConnection?.ConnectionStatus != LocConnection.Status.Ringing)
                                                           {
                                                               return ProcessMakeCall(number, name);
                                                           }

                                                           // Pickup needs the connection's capabilities, so
                                                           // rights are resolved before `PickUp` is called with
                                                           // the updated connection.
                                                           var lcWithRightsStream = GetConnectionRight(activeConnection, session);
                                                           return lcWithRightsStream.SwitchMap(lcWithRights =>
                                                                                                   _localConnectionService.PickUp(profileGuid, lcWithRights));
                                                       }))
                          .OnErrorComplete<Unit>(exception => _logger.Error(exception, "ProcessBlfAction faild"));
    
    /// <summary>
    /// Uses the session's first `MyInfo` value. If the connection belongs to this user, it is
    /// returned as is. Otherwise an access-rights request for its id is sent and the returned
    /// capability mask is copied into a new record via `with`, leaving the original unchanged.
    /// </summary>
    private IObservable<LocConnection> GetConnectionRight(LocConnection lc, IMyPhoneSession session)
    {
        var request = new RequestConnectionAccessRights { LocalConnectionId = lc.Id };
        return session.State.MyInfoStream
                      .Take(1)
                      .SwitchMap(myInfo =>
                      {
                          if (myInfo.Number == lc.Owner.Number)
                          {
                              return Observable.Return(lc);
                          }
                          return session.PerformRequest(request.ToGm())
                                        .ObserveOn(_schedulerProvider.Single)
                                        .Select(gm => lc with
                                        {
                                            CapabilitiesSet = (LocConnection.Capabilities)gm.ConnectionCapabilityMask.ConnectionCapabilities,
                                        });
                      });
    }

    /// <summary>
    /// Dials through the dialer model, using the given name as the caller display text.
    /// </summary>
    private IObservable<Unit> ProcessMakeCall(string number, string name)
        => RxExtensions.EmptyFromAction(() => _dialerModel.MakeBlfCall(number, name));

    /// <summary>
    /// Colour rules per kind. Speed dials are always green and empty or line slots grey. An
    /// extension follows its live status, and a parking is yellow while calls wait. Queue login is
    /// red when the desired status is logged out, otherwise light blue. A forwarding status uses a
    /// fixed colour per target type, and unmapped values throw.
    /// </summary>
    private IObservable<BlfColor> GetColorStream(IBlf blf, IObservable<ReadOnlyList<SharedParking>> spStream, IObservable<ReadOnlyList<Extension>> extStream)
    {
        switch (blf)
        {
            case IBlf.SpeedDial:
            case IBlf.CustomSpeedDial:
                return Observable.Return(BlfColor.Green);
            case IBlf.Blf extensionBlf:
                return extStream.Select(extensions => {
                                            // Looks up the extension by full number. An unknown
                                            // extension is shown green rather than grey.
                                            var extension = extensions.FirstOrDefault(ext => ext.FullNumber == extensionBlf.Number);
                                            if (extension == null)
                                            {
                                                return BlfColor.Green;
                                            }
                                            // The extension service folds forwarding profile,
                                            // busy, registered and ringing flags into one status.
                                            // The switch maps each status to a colour, and an
                                            // unmapped status throws inside the stream.
                                            var st = _extensionService.GetExtStatusType(extension.FwProfileType, extension.IsBusy, extension.IsRegistered,
                                                                                        extension.IsRinging);
                                            return st switch
                                                   {
                                                       ExtensionStatusType.Ringing         => BlfColor.BlinkingRed,
                                                       ExtensionStatusType.Busy            => BlfColor.Yellow,
                                                       ExtensionStatusType.CustomAway      => BlfColor.Pink,
                                                       ExtensionStatusType.Unknown         => BlfColor.Grey,
                                                       ExtensionStatusType.Away            => BlfColor.Orange,
                                                       ExtensionStatusType.Available       => BlfColor.Green,
                                                       ExtensionStatusType.Dnd             => BlfColor.Red,
                                                       ExtensionStatusType.CustomAvailable => BlfColor.Lime,
                                                       _                                   => throw new ArgumentOutOfRangeException(nameof(st), st, null)
                                                   };
                                        })
                                        .ObserveOn(_schedulerProvider.Main)
                                        .DistinctUntilChanged();

            case IBlf.SharedParkingBlf parkingBlf:
                return spStream.Select(parkings =>
                                       {
                                           var sp = parkings.FirstOrDefault(x => x.Number == parkingBlf.ParkingNumber);
                                           // Yellow only when the parking exists and has a
                                           // non-empty waiting-call list. A missing parking, a
                                           // null list or an empty list all give green.
                                           return sp?.WaitingCalls?.IsEmpty() != false ? BlfColor.Green : BlfColor.Yellow;
                                       })
                               .DistinctUntilChanged();
            case IBlf.Empty or IBlf.Line:
                return Observable.Return(BlfColor.Grey);
            case IBlf.AgentQueueLogin queueBlf:
                return Observable.Return(queueBlf.DesiredLoginStatus == QueueLoginStatus.LoggedOut
                                             ? BlfColor.Red
                                             : BlfColor.LightBlue);
            case IBlf.FwStatusChange fwStatus:
                return Observable.Return(fwStatus.DesiredFwStatus switch
                                         {
                                             FwProfileType.Available       => BlfColor.Green,
                                             FwProfileType.Away            => BlfColor.Orange,
                                             FwProfileType.Dnd             => BlfColor.Red,
                                             FwProfileType.CustomAvailable => BlfColor.Lime,
                                             FwProfileType.CustomAway      => BlfColor.Pink,
                                             _                             => throw new Exception($"Unknown fwProfile change {fwStatus}")
                                         });
            default:
                throw new Exception("Unknown BLF type");
        }
    }

    /// <summary>
    /// Switches the active profile's forwarding profile to the first of the requested type, through
    /// `PerformRequest`.
    /// </summary>
    private IObservable<Unit> SelectFwProfile(FwProfileType fwProfileType)
        => PerformRequest(profileGuid => _fwProfileService.SelectFwProfileByType(profileGuid, fwProfileType),
                          "Failed to change fw profile");
    
     /// <summary>
     /// Sets the agent's queue login status to the value stored on the clicked slot.
     /// </summary>
     private IObservable<Unit> ChangeQueueLoginStatus(QueueLoginStatus desiredStatus)
        => PerformRequest(profileGuid => _queueService.SetLoginStatus(profileGuid, desiredStatus), "Failed to change queue login status");

     /// <summary>
     /// Takes one snapshot of the profile's parkings and finds the clicked one. If it is missing, a
     /// warning is logged and nothing happens. If calls are waiting, the parking number is dialled.
     /// Otherwise the currently selected call, if any, is sent to the parking.
     /// </summary>
     private IObservable<Unit> ConnectToSharedParking(string sharedParkingNumber)
      => PerformRequest(profileGuid => _sharedParkingService.GetSharedParkingsStream(profileGuid)
                                                            .Take(1)
                                                            .SwitchMap(parkings =>
                                                                       {
                                                                           var parking = parkings.FirstOrDefault(a
                                                                                                                     => a.Number ==
                                                                                                                       sharedParkingNumber);
                                                                           if (parking == null)
                                                                           {
                                                                               _logger.Warning(
                                                                                   "Failed to process a click on {SpNumber} - shared parking not found",
                                                                                   sharedParkingNumber);
                                                                               return Observable.Empty<Unit>();
                                                                           }
                                                                           // `== true` treats a null waiting-call list the same
                                                                           // as an empty one.
                                                                           if (parking.WaitingCalls?.IsNotEmpty() == true)
                                                                           {
                                                                               return RxExtensions.EmptyFromAction(
                                                                                   () => _dialerModel.MakeCall(
                                                                                       parking.Number,
                                                                                       parking.Name,
                                                                                       null));
                                                                           }
                                                                           // Uses one state snapshot and one capability
                                                                           // snapshot of the selected call. A ringing call is
                                                                           // diverted only if diverting to a shared parking is
                                                                           // allowed. Any other call is transferred only if
                                                                           // transfer is allowed. If the needed capability is
                                                                           // missing, nothing happens.
                                                                           return _callSelector.SelectedCallStream
                                                                                               .Take(1)
                                                                                               .SwitchMap(call
                                                                                                 => call == null
                                                                                                        ? Observable
                                                                                                           .Empty<Unit>()
                                                                                                        : call
                                                                                                         .GetCallStateStream()
                                                                                                         .Take(1)
                                                                                                         .Zip(call
                                                                                                             .GetCallCapabilities()
                                                                                                             .Take(1),
                                                                                                              (state, capabilities) =>
                                                                                                              {
                                                                                                                  if (state
                                                                                                                     .Status ==
                                                                                                                             CallStatus
                                                                                                                                .Ringing)
                                                                                                                  {
                                                                                                                      if (capabilities.CanDivertToSharedParking)
                                                                                                                      {
                                                                                                                          call.DivertTo(parking.Number);
                                                                                                                      }
                                                                                                                  }
                                                                                                                  else if (capabilities.CanTransfer)
                                                                                                                  {
                                                                                                                      call.Transfer(parking.Number);
                                                                                                                  }
                                                                                                                  return Unit.Default;
                                                                                                              }));
                                                                       }),
                        "Failed to call to the shared parking {SharedParkingName}"
      );

  /// <summary>
  /// Resolves the active profile once at click time. If there is none, the observable completes
  /// empty. Otherwise the request built from the profile's GUID runs, and any error is logged with
  /// `failureMessage` and turned into completion, so the command does not fail.
  /// </summary>
  private IObservable<Unit> PerformRequest(Func<string, IObservable<Unit>> streamProducer, string failureMessage)
  {
      return _profileRegistry.GetActiveProfileStream()
                             .Take(1)
                             .SwitchMap(profile => profile == null
                                        ? Observable.Empty<Unit>()
                                        : streamProducer(profile.GUID)
                                           .OnErrorComplete<Unit>(e => _logger.Error(e, failureMessage)));
  }

    /// <summary>
    /// If both names are null or empty, the number is shown. For example, an unnamed speed dial for
    /// 201 shows "201". Otherwise initials or the full name are formatted, and any other view
    /// option throws.
    /// </summary>
    private static string FormatBlfName(bool isFamilyNameFirst, string firstName, string lastName, string number,
                                        SelectedBlfViewOption selectedBlfViewOption)
        => string.IsNullOrEmpty(firstName) && string.IsNullOrEmpty(lastName)
               ? number
               : selectedBlfViewOption switch
                 {
                     SelectedBlfViewOption.Initials => TakeInitials(isFamilyNameFirst, firstName, lastName),
                     SelectedBlfViewOption.FullName => Name.FormatName(isFamilyNameFirst, firstName, lastName),
                     _                              => throw new ArgumentOutOfRangeException(nameof(selectedBlfViewOption), selectedBlfViewOption, null)
                 };

    /// <summary>
    /// Takes the first character of each name and orders them by the last-name-first flag. For
    /// example, Ann Lee gives "AL", or "LA" when the family name comes first. An empty name
    /// contributes `default(char)`.
    /// </summary>
    private static string TakeInitials(bool isFamilyNameFirst, string firstName, string lastName)
    {
        var firstChar = firstName.FirstOrDefault().ToString();
        var lastChar  = lastName.FirstOrDefault().ToString();
        
        if (!isFamilyNameFirst)
        {
            return firstChar + lastChar;
        }
        return lastChar + firstChar;
    }
}
