/*
 * Exposes Yealink headsets as a replayed device-state stream that an enable flag turns on and off.
 * The SDK and the device-list handler are both created lazily. No SDK work happens until the
 * stream is enabled or a device is selected while enabled. SetEnabled pushes into a behavior
 * subject. On true, the stream follows the handler's state, merged with SDK event streams that are
 * only logged. On false, it asks an already created handler to select an empty id and emits
 * Initial. The stream is connected and logged from the constructor, and Dispose tears down the
 * handler, the subscriptions and then the SDK.
 */
using System.Reactive;
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using Serilog;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using static _talraNo.Data.Util.RxExtensions;

namespace _talraNo.Headsets.Yealink;

using static ObservableExtensions;

public sealed class YealinkManager : IVendorDevicesRepo
{
    private readonly ILogger _logger;
    /// <summary>
    /// Building the handler reads Sdk, so its first use also triggers InitSdk.
    /// </summary>
    private readonly Lazy<YealinkDeviceListHandler> _devHandler;

    /// <summary>
    /// Makes Dispose idempotent: a second call returns at once.
    /// </summary>
    private bool _disposed;

    public Vendor Vendor { get; } = Vendor.Yealink;

    /// <summary>
    /// App id given to the factory before the device service is created.
    /// </summary>
    private const string YEALINK_APP_ID = "YOUR_YEALINK_APP_ID";

    private SDK Sdk => _sdk.Value;

    private record SDK(YealinkUsbSDK.IServiceFactory ServiceFactory, YealinkUsbSDK.IDeviceService DeviceService);

    /// <summary>
    /// InitSdk runs on first access to Sdk; Lazy with a factory delegate defaults to thread-safe
    /// single execution.
    /// </summary>
    private readonly Lazy<SDK> _sdk = new(InitSdk);

    /// <summary>
    /// Starts false, so the state stream emits Initial until SetEnabled(true) is called.
    /// </summary>
    private readonly BehaviorSubject<bool> _enabledSubj = new(false);
    private readonly CompositeDisposable _subscriptions = new();

    public IObservable<DeviceRepoState> StateStream { get; }

    public IObservable<bool> IsEnabled => _enabledSubj;

    public YealinkManager(
        ILoggerFactory loggerFactory,
        ICallManager callManager,
        IDialerModel dialerModel,
        ISchedulerProvider schedulerProvider,
        IAsserts asserts)
    {
        _logger = loggerFactory.Get<YealinkManager>();
        _devHandler = new Lazy<YealinkDeviceListHandler>(() =>
        {
            var connector = new YealinkDeviceConnector(loggerFactory, Sdk.DeviceService, callManager, dialerModel, schedulerProvider);
            return new YealinkDeviceListHandler(Sdk.DeviceService, connector, loggerFactory, schedulerProvider);
        });

        // DistinctUntilChanged drops repeated SetEnabled calls with the same value, so the inner
        // stream is rebuilt only when the flag actually flips.
        var stateStream = _enabledSubj
        .DistinctUntilChanged()
        .SwitchMap(
            enabled =>
            {
                if (!enabled)
                {
                    // Only an existing handler is touched, so disabling before any enable never
                    // forces SDK or handler creation.
                    if (_devHandler.IsValueCreated)
                    {
                        _devHandler.Value.Select(string.Empty);
                    }
                    return Observable.Return(DeviceRepoState.Initial);
                }

                // GetLogEventStreams ends in IgnoreElements, so this Select never runs. It only
                // gives the logging stream the DeviceRepoState type needed for Merge, keeping the
                // SDK events subscribed (and logged) while enabled.
                var logEventStreams = GetLogEventStreams(Sdk.DeviceService)
                        .Select(_ => DeviceRepoState.Empty);

                // Handler states are copied field by field into DeviceRepoState; consecutive equal
                // states are dropped before and after the switch.
                return _devHandler.Value.GetStateStream()
                        .DistinctUntilChanged()
                        .Select(state => new DeviceRepoState(state.Devices, state.Connected, state.DesiredDevId, state.InitialSearchCompleted))
                        .Merge(logEventStreams);
            })
        .DistinctUntilChanged()
        .Replay(1);

        // Replay(1) plus an immediate Connect keeps one upstream subscription alive from
        // construction, and late subscribers receive the latest state at once.
        stateStream.Connect()
            .DisposeWith(_subscriptions);

        StateStream = stateStream;

        // Permanent subscription that logs every state; an error or completion means the stream
        // died before disposal, which is reported as an assertion.
        StateStream
            .Subscribe(devices =>
            {
                _logger.Verbose("Devices - {YealinkDevices}", devices);
            },
            error =>
            {
                asserts.NeverHappens(error, "Yealink device stream failed");
            },
            () =>
            {
                asserts.NeverHappens("Completed?!");
            })
            .DisposeWith(_subscriptions);
    }

    /// <summary>
    /// Ignored while disabled, so a selection can never create the handler or SDK on its own.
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
        _logger.Debug("SetEnabled {YealinkEnabled}", enabled);
        _enabledSubj.OnNext(enabled);
    }

    /// <summary>
    /// Order matters: the handler and subscriptions are disposed before the SDK's device service is
    /// uninitialized, since both read from that service.
    /// </summary>
    public void Dispose()
    {
        if (_disposed) { return; }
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
    /// Hooks four SDK event streams purely for debug logging. The merged result emits no elements,
    /// only a possible error or completion.
    /// </summary>
    private IObservable<Unit> GetLogEventStreams(YealinkUsbSDK.IDeviceService deviceService)
    {
        var dialStream = deviceService.GetDialNumChangedStream()
            .Do(arg => _logger.Debug("Dial event - {YealinkDialEventArgs}", arg))
            .SelectUnit();

        var focusStream = deviceService.GetFocusChangeStream()
            .Do(focus => _logger.Debug("Softphone focus - ${YealinkFocus}", focus))
            .SelectUnit();

        var inputStream = deviceService.GetLogInputStream()
            .Do(args => _logger.Debug("Input type={YealinkLogType} success={YealinkLogSucces}, devId={YealinkDeviceId}",
                args.LogType, args.Success, args.DeviceId))
            .SelectUnit();

        var btnStream = deviceService.GetCallButtonStream()
            .Do(btn => _logger.Debug("Clicked {YealinkButton}", btn))
            .SelectUnit();

        return Observable.Merge(dialStream, focusStream, inputStream, btnStream)
            .IgnoreElements();
    }

    /// <summary>
    /// Sets the app id on the factory before creating the device service that everything else uses.
    /// </summary>
    private static SDK InitSdk()
    {
        var serviceFactory = new YealinkUsbSDK.ServiceFactory();

        serviceFactory.SetAppId(YEALINK_APP_ID);

        var deviceService = serviceFactory.CreateDeviceService();
        return new SDK(serviceFactory, deviceService);
    }

    /// <summary>
    /// Static probe that builds its own factory and integration service, independent of _sdk. Any
    /// exception, such as a missing SDK or service, yields false.
    /// </summary>
    public static bool IsYealinkAvailable()
    {
        try
        {
            var _ = new YealinkUsbSDK.ServiceFactory().CreateIntegrationService()
                .IsSoftphoneInFocus();

            return true;
        }
        catch
        {
            return false;
        }
    }
}
