/*
 * Connects the Yealink USB SDK to the app's headset device repository and turns SDK events into
 * observable streams. An enabled flag drives the device state stream. While it is off, the stream
 * emits DeviceRepoState.Initial. While it is on, it relays the device list handler's state and
 * also subscribes to SDK log events that are only logged. The SDK and handler are created lazily
 * on first enable, and Dispose releases the handler, then the subscriptions, then the SDK. The
 * extension class wraps each SDK event in Observable.FromEvent and maps keypad HID inputs to DTMF
 * characters.
 */
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using Serilog;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Reactive;
using YealinkUsbSDK;

namespace _talraNo.Headsets.Yealink;

public sealed class YealinkManager : IVendorDevicesRepo, IDisposable
{
    private readonly ILogger _logger;
    /// <summary>
    /// Building this handler reads Sdk.DeviceService, so its first Value also initializes the SDK.
    /// </summary>
    private readonly Lazy<YealinkDeviceListHandler> _devHandler;

    // Only initializing SDK on first use
    private SDK Sdk => _sdk.Value;
    /// <summary>
    /// Lazy uses its default thread-safe mode, so InitSdk runs at most once even if two threads
    /// race on first use.
    /// </summary>
    private readonly Lazy<SDK> _sdk = new(InitSdk);

    /// <summary>
    /// The app id must be set on the factory before the device service is created from it.
    /// </summary>
    private static SDK InitSdk()
    {
        var serviceFactory = new ServiceFactory();
        serviceFactory.SetAppId(YEALINK_APP_ID);
        var deviceService = serviceFactory.CreateDeviceService();

        return new SDK(
            serviceFactory,
            deviceService
            );
    }

    /// <summary>
    /// Makes a second Dispose call return immediately.
    /// </summary>
    private bool _disposed;
    public Vendor Vendor { get; } = Vendor.Yealink;
    public IObservable<DeviceRepoState> StateStream { get; }

    /// <summary>
    /// Starts at false, so StateStream emits Initial until SetEnabled(true). SelectDevice also
    /// reads its current Value synchronously.
    /// </summary>
    private readonly BehaviorSubject<bool> _enabledSubj = new BehaviorSubject<bool>(false);
    public IObservable<bool> IsEnabled => _enabledSubj;

    private readonly CompositeDisposable _subscriptions = new();


    /// <summary>
    /// The constructor builds and connects the state pipeline, so state is already being tracked
    /// before anyone subscribes.
    /// </summary>
    public YealinkManager(
        ILoggerFactory loggerFactory,
        ICallManager callManager,
        IDialerModel dialerModel,
        ISchedulerProvider schedulerProvider)
    {
        _logger = loggerFactory.Get<YealinkManager>();

        _devHandler = new Lazy<YealinkDeviceListHandler>(
            () => new YealinkDeviceListHandler(
                Sdk.DeviceService,
                new YealinkDeviceConnector(
                    loggerFactory,
                    Sdk.DeviceService,
                    callManager,
                    dialerModel,
                    schedulerProvider),
                loggerFactory));

        // Stream splits on manager enabled and disabled states
        var daStream = _enabledSubj.DistinctUntilChanged()
            .SwitchMap(enabled =>
            {
                // Disabling touches the handler only if it already exists. It passes an empty id
                // to Select instead of forcing the SDK to start.
                if (!enabled)
                {
                    if (_devHandler.IsValueCreated)
                    {
                        _devHandler.Value.Select(string.Empty);
                    }

                    return Observable.Return(DeviceRepoState.Initial);
                }

                // This is the path on which the first enable creates the SDK.
                var logStreams = GetLogEventStreams(Sdk.DeviceService)
                    .Select(_ => DeviceRepoState.Empty);

                // The handler state is passed through DistinctUntilChanged to drop repeats, then
                // copied field by field into a DeviceRepoState. The merged log streams add side
                // effects only.
                return Observable.Merge(
                    _devHandler.Value.GetStateStream()
                        .DistinctUntilChanged()
                        .Select(state => new DeviceRepoState(
                            state.Devices,
                            state.Connected,
                            state.DesiredDevId,
                            state.InitialSearchCompleted)
                        ),
                    logStreams
                );
            })
            .DistinctUntilChanged()
            .Replay(1);

        // Manage subscription
        daStream.Connect()
            .DisposeWith(_subscriptions);

        // Replay(1) is connected above, so the pipeline is hot and each new subscriber gets the
        // latest state at once.
        StateStream = daStream;
        // Logs every state, error or completion of the shared stream at verbose, error and warning
        // levels.
        StateStream.Subscribe(
            devices =>
            {
                _logger.Verbose("Devices - {YealinkDevices}", devices);
            },
            error => _logger.Error(error, "Yealink device stream failed"),
            () => _logger.Warning("Completed?!")
        );
    }

    /// <summary>
    /// Selection is ignored while disabled, which keeps a call here from creating the handler or
    /// SDK.
    /// </summary>
    public void SelectDevice(string deviceId)
    {
        if (_enabledSubj.Value)
        {
            _logger.Debug("Select {DeviceId}", deviceId);
            _devHandler.Value.Select(deviceId);
        }
    }

    public void SetEnabled(bool enabled)
    {
        // Repeating the same value has no effect, because DistinctUntilChanged upstream filters it
        // out.
        _enabledSubj.OnNext(enabled);
    }

    /// <summary>
    /// The handler is disposed first, then the pipeline subscription. The SDK is uninitialized only
    /// if it was actually created.
    /// </summary>
    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }
        _disposed = true;
        _logger.Debug("Disposed");

        if (_devHandler.IsValueCreated)
        {
            _devHandler.Value.Dispose();
        }
        _subscriptions.Dispose();
        if (_sdk.IsValueCreated)
        {
            _sdk.Value.DeviceService.Uninitialize();
        }
    }

    /// <summary>
    /// Merges dial-number, focus and log-input events and logs each one. Where(_ =&gt; false) drops
    /// every value, so the caller's Select to Empty never runs. Errors and completion still pass
    /// through.
    /// </summary>
    private IObservable<Unit> GetLogEventStreams(IDeviceService deviceService)
    {
        // Just to see that the SDK is at least working..
        return new[]

        {
            deviceService
                .GetDialNumChangedStream()
                .Do(arg => _logger.Debug(
                    "Dial event - {YealinkDialEventArgs}", arg))
                .Select(_ => Unit.Default),
            deviceService
                .GetFocusChangeStream()
                .Do(focus => _logger.Debug(
                    "Softphone focus - ${YealinkFocus}", focus))
                .Select(_ => Unit.Default),
            deviceService
                .GetLogInputStream()
                .Do(args => _logger.Debug(
                    "Input type={YealinkLogType} success={YealinkLogSucces}, devId={YealinkDeviceId}",
                    args.LogType, args.Success, args.DeviceId))
                .Select(_ => Unit.Default),
        }.Merge().Where(_ => false);
    }

    /// <summary>
    /// Passed to SetAppId in InitSdk.
    /// </summary>
    private const string YEALINK_APP_ID = "YOUR_YEALINK_APP_ID";

    /// <summary>
    /// Probes the SDK by creating a factory and querying the integration service. The focus result
    /// is discarded, and any exception means false.
    /// </summary>
    public static bool IsYealinkAvailable()
    {
        try
        {
            var sf = new ServiceFactory();
            sf.CreateIntegrationService().IsSoftphoneInFocus();
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Pairs the factory with the device service created from it, so both share one lifetime.
    /// </summary>
    private record SDK(IServiceFactory ServiceFactory, IDeviceService DeviceService);
}

/// <summary>
/// Each stream attaches its SDK event handler on subscribe and detaches it on dispose. No handler
/// stays registered without a subscriber, and every subscriber gets its own handler.
/// </summary>
static class YealinkSdkExtension
{
    public static IObservable<Unit> GetFirstScanDoneStream(this IDeviceService devService)
        => Observable.FromEvent<EventHandler<EventArgs>, Unit>(
            argsAction => (_, _) => argsAction(Unit.Default),
            handler => devService.FirstScanDone += handler,
            handler => devService.FirstScanDone -= handler);

    /// <summary>
    /// Emits only the removed device's id.
    /// </summary>
    public static IObservable<int> GetDeviceRemovedStream(this IDeviceService devService)
        => Observable.FromEvent<EventHandler<DeviceRemovedEventArgs>, int>(
            argsAction => (_, args) => argsAction(args.DeviceId),
            handler => devService.DeviceRemoved += handler,
            handler => devService.DeviceRemoved -= handler);

    /// <summary>
    /// Emits the added device object itself rather than its id.
    /// </summary>
    public static IObservable<IDevice> GetDeviceAddedStream(this IDeviceService devService)
        => Observable.FromEvent<EventHandler<DeviceAddedEventArgs>, IDevice>(
            argsAction => (_, args) => argsAction(args.Device),
            handler => devService.DeviceAdded += handler,
            handler => devService.DeviceAdded -= handler);

    /// <summary>
    /// Copies the device id, button id and pressed value into a YealinkBtnEvent.
    /// </summary>
    public static IObservable<YealinkBtnEvent> GetButtonStream(this IDeviceService devService)
        => Observable.FromEvent<EventHandler<TranslatedButtonInputEventArgs>, YealinkBtnEvent>(
            argsAction => (_, args) => argsAction(new YealinkBtnEvent(args.DeviceId, args.ButtonId, args.Value)),
            handler => devService.TranslatedButtonInput += handler,
            handler => devService.TranslatedButtonInput -= handler);

    /// <summary>
    /// Same as the button stream, but it also carries the call id the SDK attaches to the input.
    /// </summary>
    public static IObservable<YealinkCallBtnEvent> GetCallButtonStream(this IDeviceService devService)
        => Observable.FromEvent<EventHandler<TranslatedButtonInputWithCidEventArgs>, YealinkCallBtnEvent>(
            argsAction => (_, args) => argsAction(new YealinkCallBtnEvent(args.DeviceId, args.ButtonId, args.CallId, args.Value)),
            handler => devService.TranslatedButtonInputWithCidEventInput += handler,
            handler => devService.TranslatedButtonInputWithCidEventInput -= handler);

    /// <summary>
    /// Passes the SDK's args through unchanged.
    /// </summary>
    public static IObservable<CallActionEventArgs> GetCallEventStream(this IDeviceService devService)
        => Observable.FromEvent<EventHandler<CallActionEventArgs>, CallActionEventArgs>(
            argsAction => (_, args) => argsAction(args),
            handler => devService.CallActionEventInput += handler,
            handler => devService.CallActionEventInput -= handler);

    /// <summary>
    /// Emits the FocusChange flag from each softphone focus event.
    /// </summary>
    public static IObservable<bool> GetFocusChangeStream(this IDeviceService devService)
        => Observable.FromEvent<EventHandler<SoftPhoneFocusChangeEventArgs>, bool>(
            argsAction => (_, args) => argsAction(args.FocusChange),
            handler => devService.SoftPhoneFocusChangeInput += handler,
            handler => devService.SoftPhoneFocusChangeInput -= handler);

    public static IObservable<YealinkDialNumEvent> GetDialNumChangedStream(this IDeviceService devService)
        => Observable.FromEvent<EventHandler<DialNumChangedEventArgs>, YealinkDialNumEvent>(
            argsAction => (_, args) => argsAction(new YealinkDialNumEvent(args.DeviceId, args.DialNum, args.CallId)),
            handler => devService.DialNumChangedEventInput += handler,
            handler => devService.DialNumChangedEventInput -= handler);

    /// <summary>
    /// Passes logging args through unchanged for GetLogEventStreams.
    /// </summary>
    public static IObservable<LoggingEventArgs> GetLogInputStream(this IDeviceService devService)
        => Observable.FromEvent<EventHandler<LoggingEventArgs>, LoggingEventArgs>(
            argsAction => (_, args) => argsAction(args),
            handler => devService.LoggingInput += handler,
            handler => devService.LoggingInput -= handler);

    /// <summary>
    /// Relies on the HidInputDef enum values from HID_INPUT_0 through HID_INPUT_SHARP forming one
    /// contiguous range of keypad keys.
    /// </summary>
    public static bool IsDtmfKey(this HidInputDef key)
        => key >= HidInputDef.HID_INPUT_0
           && key <= HidInputDef.HID_INPUT_SHARP;

    /// <summary>
    /// Throws for any key outside the twelve keypad inputs, so callers should check IsDtmfKey
    /// first. For example, HID_INPUT_STAR yields '*'.
    /// </summary>
    public static char GetDtmf(this HidInputDef key) => key switch
    {
        HidInputDef.HID_INPUT_0 => '0',
        HidInputDef.HID_INPUT_1 => '1',
        HidInputDef.HID_INPUT_2 => '2',
        HidInputDef.HID_INPUT_3 => '3',
        HidInputDef.HID_INPUT_4 => '4',
        HidInputDef.HID_INPUT_5 => '5',
        HidInputDef.HID_INPUT_6 => '6',
        HidInputDef.HID_INPUT_7 => '7',
        HidInputDef.HID_INPUT_8 => '8',
        HidInputDef.HID_INPUT_9 => '9',
        HidInputDef.HID_INPUT_STAR => '*',
        HidInputDef.HID_INPUT_SHARP => '#',
        _ => throw new Exception($"Key {key} cannot be sent as DTMF")
    };
}

/// <summary>
/// Value is the boolean state reported with a translated button input.
/// </summary>
public record YealinkBtnEvent(int DeviceId, HidInputDef ButtonId, bool Value);
