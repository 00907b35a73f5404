using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Dialer;
using _talraNo.Data.License;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Platform;
using _talraNo.Data.Util;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Phones;

namespace _talraNo.Telephony;

/// <summary>
/// The app's calls: SIP calls of the engine core while the softphone is the selected phone, calls on
/// the selected desk phone (remote calls) otherwise, both kept in CallsStorage. Also hands the engine
/// its configuration, the active profile's line and the saved audio devices.
/// </summary>
public sealed class CallManagerImpl : ICallManager, IDisposable
{
    // Engine values the settings do not hold.
    private const int SipPort = 5060;
    private const bool BusyTone = true;
    private const int EchoCancellationTailLength = 200;
    private const bool VoiceActivityDetection = false;

    private readonly ICore _core;
    private readonly CallsStorage _callsStorage;
    private readonly IPhoneDeviceSelector _phoneDeviceSelector;
    private readonly IPhoneControlService _phoneControlService;
    private readonly ILocalConnectionService _lcService;
    private readonly IAudioDeviceSource _audioDeviceSource;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly INumberSanitizer _numberSanitizer;
    private readonly Serilog.ILogger _logger;
    private readonly CompositeDisposable _subscriptions = new();
    private readonly Subject<Unit> _updateDevicesSubj = new();
    private readonly BehaviorSubject<ICall?> _selectedCallSubj = new(null);

    public CallManagerImpl(ICore core, CallsStorage callsStorage, IPhoneDeviceSelector phoneDeviceSelector,
        IPhoneControlService phoneControlService, IRemoteCallsSource remoteCallsSource,
        ILocalConnectionService lcService, IAudioDeviceSource audioDeviceSource,
        ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory, ISettingsService settingsService,
        IConstantProvider constantProvider, IProfileRegistry profileRegistry, ILicenseService licenseService,
        IProvisioningEventHandler provisioningEventHandler, INumberSanitizer numberSanitizer)
    {
        _core = core;
        _callsStorage = callsStorage;
        _phoneDeviceSelector = phoneDeviceSelector;
        _phoneControlService = phoneControlService;
        _lcService = lcService;
        _audioDeviceSource = audioDeviceSource;
        _schedulerProvider = schedulerProvider;
        _numberSanitizer = numberSanitizer;
        _logger = loggerFactory.Get<CallManagerImpl>();

        // Like the PBX session, the engine starts only once the EULA is accepted: then it gets its
        // configuration and the active profile's line, and again whenever they change (a new engine
        // configuration restarts the engine).
        var engineConfigStream = settingsService.Get(SettingsRegistry.EchoCancellation)
            .CombineLatest(settingsService.Get(SettingsRegistry.MicGian), settingsService.Get(SettingsRegistry.VceTnlTraces),
                (echoCancellation, micGain, traces) => new VceEngineConfig(SipPort, BusyTone, micGain, echoCancellation,
                    EchoCancellationTailLength, constantProvider.UserAgent, VoiceActivityDetection, traces));
        licenseService.LicenseAcceptedStream
            .DistinctUntilChanged()
            .SwitchMap(accepted => accepted
                ? engineConfigStream.CombineLatest(profileRegistry.GetActiveProfileStream().Select(ToLineConfig),
                    (engine, line) => (Engine: engine, Line: line))
                : Observable.Never<(VceEngineConfig Engine, ILine.Config? Line)>())
            .Subscribe(configs =>
            {
                _core.SetLineConfig(configs.Line);
                _core.SetEngineConfig(configs.Engine);
            }, ex => _logger.Error(ex, "Configuring the engine failed"))
            .DisposeWith(_subscriptions);

        // The line reports refused SIP credentials: the profile is fetched again from the PBX.
        _core.ReprovisionStream
            .ObserveOn(_schedulerProvider.Main)
            .Subscribe(profileGuid =>
            {
                _logger.Information("Credentials of {ProfileGuid} refused, reprovisioning", profileGuid);
                provisioningEventHandler.TriggerReprovisioning();
            })
            .DisposeWith(_subscriptions);

        CallsStream = _callsStorage.CallsStream;
        IsReadyStream = _core.GetStateStream().Select(state => state.Connected).DistinctUntilChanged();
        SelectCallStream = _selectedCallSubj.DistinctUntilChanged();

        // The core's list is a full snapshot: the storage gets what came and what went since the last one.
        _core.GetCallsStream()
            .ObserveOn(_schedulerProvider.Main)
            .Scan((Prev: ImmutableList<ICoreCall>.Empty, Next: ImmutableList<ICoreCall>.Empty),
                (acc, calls) => (acc.Next, calls))
            .Subscribe(change =>
            {
                var prevIds = change.Prev.Select(c => c.Id).ToHashSet();
                var nextIds = change.Next.Select(c => c.Id).ToHashSet();
                _callsStorage.Update(change.Next.Where(c => !prevIds.Contains(c.Id)),
                    change.Prev.Where(c => !nextIds.Contains(c.Id)));
            })
            .DisposeWith(_subscriptions);

        // Calls on a selected desk phone come from the session; each new connection becomes a remote
        // call, which removes itself from the storage when it ends.
        var knownLcIds = new HashSet<int>();
        _phoneDeviceSelector.SelectedDeviceStream
            .DistinctUntilChanged()
            .SwitchMap(device => IsSoftphone(device)
                ? Observable.Return((Device: device, Calls: ReadOnlyList<LcDevice>.Empty))
                : remoteCallsSource.GetDeviceCalls(device.ProfileGuid).Select(calls => (Device: device, Calls: calls)))
            .ObserveOn(_schedulerProvider.Main)
            .Subscribe(x =>
            {
                knownLcIds.IntersectWith(x.Calls.Select(lc => lc.LcId));
                foreach (var lc in x.Calls.Where(lc => knownLcIds.Add(lc.LcId)))
                {
                    _logger.Debug("Remote call {LcId} on {DeviceContact}", lc.LcId, lc.DeviceContact);
                    _callsStorage.AddRemoteCall(x.Device.ProfileGuid, lc.LcId, lc.CorrelationId, lc.DeviceContact ?? "");
                }
            }, ex => _logger.Error(ex, "Remote calls failed"))
            .DisposeWith(_subscriptions);

        AllCallInfoStream = CallsStream
            .SwitchMap(calls => calls.IsEmpty
                ? Observable.Return(ReadOnlyList<AllCallInfo>.Empty)
                : calls.Select(call => call.GetResolvedCallInfoStream()
                        .CombineLatest(call.GetCallStateStream(), (info, state) => new AllCallInfo(call, info, state)))
                    .CombineLatest()
                    .Select(infos => infos.ToReadOnlyList()))
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();
        // Kept connected: a later subscriber (HasDialingCallStream's Take(1)) would otherwise first get the
        // list replayed from the last connection, e.g. a call long ended still dialing.
        AllCallInfoStream.Subscribe().DisposeWith(_subscriptions);

        // The engine's list, read again on each device change or on request, with the system's Default
        // and Communication entries first; the saved choice selects, else Default, else the first.
        MediaDevicesStream = _updateDevicesSubj.StartWith(Unit.Default)
            .Merge(_audioDeviceSource.DevicesListUpdatedStream)
            .Select(_ => _core.GetMediaDevices())
            .Switch()
            .CombineLatest(_audioDeviceSource.DefaultDevicesStream, _audioDeviceSource.AudioDevicesConfigStream,
                (devices, defaults, saved) =>
                {
                    var capture = List(defaults, devices, MediaDeviceDirection.Capture);
                    var playback = List(defaults, devices, MediaDeviceDirection.Playback);
                    return new MediaDevicesState(capture, Select(capture, saved.SavedCaptureDev), playback,
                        Select(playback, saved.SavedPlaybackDev));
                })
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();

        MediaDevicesStream
            .Select(state => (Capture: new VceMediaDevGuid(state.SelectedCaptureDevice?.Guid ?? ""),
                Playback: new VceMediaDevGuid(state.SelectedPlaybackDevice?.Guid ?? "")))
            .DistinctUntilChanged()
            .SwitchMap(sel => _core.SelectAudioDevices(sel.Capture, sel.Playback))
            .Subscribe(_ => { }, ex => _logger.Error(ex, "Selecting audio devices failed"))
            .DisposeWith(_subscriptions);
    }

    public IObservable<ImmutableList<ICall>> CallsStream { get; }

    public IObservable<ReadOnlyList<AllCallInfo>> AllCallInfoStream { get; }

    public IObservable<bool> IsReadyStream { get; }

    public IObservable<MediaDevicesState> MediaDevicesStream { get; }

    public IObservable<ICall?> SelectCallStream { get; }

    public IObservable<ICall> MakeCall(CallInitData initData)
    {
        // The general settings' plus replacement, as divert and transfer apply it.
        return _numberSanitizer.ReplacePlus(initData.Number).Take(1)
            .SelectMany(number => PlaceCall(initData with { Number = number }));
    }

    private IObservable<ICall> PlaceCall(CallInitData initData)
    {
        return _phoneDeviceSelector.SelectedDeviceStream.Take(1).SelectMany(device =>
        {
            if (IsSoftphone(device))
            {
                return _callsStorage.FindCall(_core.MakeCall(initData));
            }

            // The desk phone places the call; it comes back as a remote call on the connection the
            // request names, carrying this init data.
            return _callsStorage.PrependCallData(initData, () =>
                _phoneControlService.CreateRemoteCall(device.ProfileGuid, initData.Number, device.Contact)
                    .ObserveOn(_schedulerProvider.Main)
                    .SelectMany(lcId => CallsStream
                        .SelectNotNull(calls => calls.OfType<RemoteCall>().FirstOrDefault(call => call.InitialLcId == lcId))
                        .Take(1)
                        .Timeout(TimeSpan.FromSeconds(10), _schedulerProvider.Main))
                    .Select(call => (ICall)call));
        });
    }

    public IObservable<Unit> PickUp(string profileGuid, LocConnection lc)
    {
        return _phoneDeviceSelector.SelectedDeviceStream.Take(1).SelectMany(device =>
            IsSoftphone(device) && lc.SipDialog != null
                ? _callsStorage.FindCall(_core.PickupCall(new PickupInitData(lc.SipDialog.PickupInfo, ToInitData(lc))))
                    .Select(_ => Unit.Default)
                : _lcService.PickUp(profileGuid, lc));
    }

    public IObservable<Unit> BargeIn(string profileGuid, LocConnection lc, BargeInMode bargeInMode)
    {
        return _phoneDeviceSelector.SelectedDeviceStream.Take(1).SelectMany(device =>
            IsSoftphone(device) && lc.SipDialog != null
                ? _callsStorage.FindCall(_core.BargeIn(new BargeInInitData(lc.SipDialog.PickupInfo, bargeInMode)))
                    .Select(_ => Unit.Default)
                : _lcService.BargeIn(profileGuid, lc.Id, bargeInMode));
    }

    public IObservable<Unit> SetPlaybackDevice(MediaDeviceDescriptor audioPlaybackDev) =>
        _audioDeviceSource.SavePlaybackDevice(audioPlaybackDev);

    public IObservable<Unit> SetCaptureDevice(MediaDeviceDescriptor audioCaptureDev) =>
        _audioDeviceSource.SaveCaptureDevice(audioCaptureDev);

    public IObservable<Unit> SetPlaybackDevice(string guid) =>
        SetPlaybackDevice(MediaDeviceDescriptor.FromSettingGuid(guid));

    public IObservable<Unit> SetCaptureDevice(string guid) =>
        SetCaptureDevice(MediaDeviceDescriptor.FromSettingGuid(guid));

    public void ForceUpdateDevicesList() => _updateDevicesSubj.OnNext(Unit.Default);

    public void Shutdown()
    {
        _subscriptions.Dispose();
        _core.Destroy();
    }

    public void Dispose() => _subscriptions.Dispose();

    /// <summary>
    /// No phone chosen yet counts as the softphone.
    /// </summary>
    private static bool IsSoftphone(PhoneDevice? device) => device == null || device.IsSelf;

    /// <summary>
    /// The profile's SIP line; each of its domains ("host" or "host:port") is a remote host, on the SIP
    /// port unless it names one. No active profile, no line.
    /// </summary>
    private static ILine.Config? ToLineConfig(Profile? profile) => profile == null
        ? null
        : new ILine.Config(profile.Guid, profile.Number, profile.Name, profile.AuthUser, profile.AuthPassword, string.Empty,
            profile.Domains.Select(domain =>
            {
                var colon = domain.LastIndexOf(':');
                return colon > 0 && int.TryParse(domain[(colon + 1)..], out var port)
                    ? new ILine.RemoteHost(domain[..colon], port)
                    : new ILine.RemoteHost(domain, SipPort);
            }).ToReadOnlyList(),
            profile.DtmfType, profile.AudioCodecs, profile.ExtAudioCodecs);

    private static CallInitData ToInitData(LocConnection lc) =>
        new(lc.Other?.Number ?? lc.SipDialog?.OtherPartyCid ?? "", lc.Other?.Name ?? lc.SipDialog?.OtherPartyCn ?? "");

    private static ReadOnlyList<MediaDevice> List(ReadOnlyList<MediaDevice> defaults, ReadOnlyList<MediaDevice> devices,
        MediaDeviceDirection direction) =>
        defaults.Concat(devices).Where(d => d.Direction == direction).ToReadOnlyList();

    private static MediaDevice? Select(ReadOnlyList<MediaDevice> devices, MediaDeviceDescriptor saved) =>
        devices.FirstOrDefault(d => d.Descriptor.Equals(saved))
        ?? devices.FirstOrDefault(d => d.Type == MediaDeviceType.Default)
        ?? devices.FirstOrDefault();
}
