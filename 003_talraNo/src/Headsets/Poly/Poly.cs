using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Dialer;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;
using _talraNo.Telephony;
using CallControlSDK;
using DynamicData;
using Serilog;

namespace _talraNo.Headsets.Poly
{
    public sealed record PolyDevice(string Id, string Name)
    {
        public static PolyDevice CreateFromDevice(Device device)
        {
            return new PolyDevice(device.Id, device.Name);
        }
    }

    internal sealed class PolyDevicesServiceImpl : IPolyDevicesService
    {
        private readonly IHidDevicesService _hidDeviceService;
        private readonly IAudioDeviceSource _audioDeviceSource;

        public const int PlantronicsVendorId = 1151;

        public PolyDevicesServiceImpl(IHidDevicesService hidSourceService, IAudioDeviceSource audioDeviceSource)
        {
            _hidDeviceService = hidSourceService;
            _audioDeviceSource = audioDeviceSource;
        }

        public IObservable<OperationResult<ReadOnlyList<PolyDevice>>> GetPolyHeadsetsStream(IScheduler scheduler)
        {
            // StartWith makes the first query run immediately, without waiting for an audio device
            // change. SwitchMap drops a pending HID query when a newer change arrives, so only the
            // latest list is emitted.
            return _audioDeviceSource.DevicesListUpdatedStream.StartWith(Unit.Default)
                .SwitchMap(_ =>
                    Observable
                        .FromAsync(() =>
                            OperationResult<ImmutableArray<HidDeviceInfo>>
                                .ExecuteSafelyAsync(() =>
                                {
                                    return _hidDeviceService
                                        .GetHidDevicesAsync(PlantronicsVendorId, HidDeviceType.TelephonyHeadset);
                                }, true), scheduler)
                )
                .Select(hidDevicesResult =>
                {
                    // Devices without a serial number are dropped, and duplicates by serial keep
                    // the first entry, because the serial becomes the PolyDevice Id. For example,
                    // two interfaces of one headset both reporting serial "A1" yield a single
                    // device.
                    return hidDevicesResult.Map(hidDevices =>
                        hidDevices
                            .Where(hidDevice => !string.IsNullOrEmpty(hidDevice.SerialNumber))
                            .DistinctBy(hidDevice => hidDevice.SerialNumber)
                            .Select(hidDevice => new PolyDevice(hidDevice.SerialNumber, hidDevice.Product))
                            .ToReadOnlyList());
                });
        }
    }

    public class PolyFactory
    {
        private readonly ICallManager _callManager;
        private readonly IDialerModel _dialerModel;
        private readonly ILoggerFactory _loggerFactory;
        private readonly IAsserts _asserts;
        private readonly IPolyHeadsetApi _polyHeadsetApi;
        private readonly ISchedulerProvider _schedulerProvider;

        public PolyFactory(
            ICallManager _callManager,
            IDialerModel _dialerModel,
            ILoggerFactory _loggerFactory,
            IAsserts _asserts,
            IPolyHeadsetApi _polyHeadsetApi,
            ISchedulerProvider _schedulerProvider)
        {
            this._callManager = _callManager;
            this._dialerModel = _dialerModel;
            this._loggerFactory = _loggerFactory;
            this._asserts = _asserts;
            this._polyHeadsetApi = _polyHeadsetApi;
            this._schedulerProvider = _schedulerProvider;
        }

        public IObservable<PolyCallHandler> CreatePlantronicsCallHandlerStream(IPolyHeadset headset)
        {
            // Each subscriber gets its own PolyCallHandler, which is disposed when that
            // subscription ends. The stream emits once and never completes.
            return Observable.Create<PolyCallHandler>(observer =>
            {
                var callHandler = new PolyCallHandler(headset, _polyHeadsetApi, _asserts, _callManager, _loggerFactory,
                    _dialerModel, _schedulerProvider);
                observer.OnNext(callHandler);

                return Disposable.Create(() => { callHandler.Dispose(); });
            });
        }

        public IObservable<IPolyHeadset?> CreatePlantronicsHeadsetStream(PolyDevice headset, IScheduler scheduler)
        {
            return PolyHeadset.CreateAndConnect(_loggerFactory, _asserts, _polyHeadsetApi, headset, scheduler);
        }
    }


    public sealed class PolyHeadset : IPolyHeadset
    {
        private readonly ILogger _logger;
        private readonly IAsserts _asserts;
        private readonly IPolyHeadsetApi _polyApi;

        public PolyDevice Headset { get; }

        private PolyHeadset(
            ILoggerFactory loggerFactory,
            IAsserts asserts,
            PolyDevice polyHeadset,
            IPolyHeadsetApi polyApi)
        {
            _logger = loggerFactory.Get<PolyHeadset>();
            _asserts = asserts;
            Headset = polyHeadset;
            _polyApi = polyApi;
        }

        public void Execute(PolyCommand command) => _polyApi.Execute(command);

        public void SetMute(bool isMuted)
        {
            _polyApi.SetMute(isMuted);
        }

        public static IObservable<IPolyHeadset?> CreateAndConnect(
            ILoggerFactory loggerFactory,
            IAsserts asserts,
            IPolyHeadsetApi polyApi,
            PolyDevice polyHeadset,
            IScheduler scheduler)
        {
            var headsetStream = polyApi.ConnectHeadset(polyHeadset.Id);

            var connectedStream = polyApi.PolyEventStream
                .Where(headsetEvent =>
                {
                    return headsetEvent is SdkEvent.HeadsetConnected or SdkEvent.HeadsetDisconnected
                        or SdkEvent.HeadsetNotAvailable;
                })
                .Select(headsetEvent => { return headsetEvent == SdkEvent.HeadsetConnected; })
                .ObserveOn(scheduler);

            // Emits a headset only when the last connection event was HeadsetConnected and
            // ConnectHeadset returned true; any other combination emits null. A new PolyHeadset is
            // built on each combined emission, and nothing is emitted until both the connect
            // result and at least one connection event have arrived.
            return connectedStream
                .CombineLatest(headsetStream, (connected, created) =>
                {
                    asserts.AssertMainThread();
                    if (!connected || !created)
                        return null;

                    return new PolyHeadset(loggerFactory, asserts, polyHeadset, polyApi);
                })
                .ObserveOn(scheduler);
        }
    }

    public class PolyHeadsetApi : IPolyHeadsetApi
    {
        private readonly ILogger _logger;
        private readonly IAsserts _asserts;

        /// <summary>
        /// The SDK callback is registered once per process, on first access of Instance, and every
        /// PolyHeadsetApi shares the one subject. The subject is never completed, so the stream
        /// only ends when subscribers dispose.
        /// </summary>
        private sealed class CallEventSingleton
        {
            private static readonly Subject<SdkEvent> _eventSubj = new Subject<SdkEvent>();
            public IObservable<SdkEvent> EventStream => _eventSubj;
            public static CallEventSingleton Instance { get; } = new CallEventSingleton();

            private CallEventSingleton()
            {
                CallControl.RegisterEventHandler(state => _eventSubj.OnNext(state));
            }
        }

        public IObservable<SdkEvent> PolyEventStream { get; }

        public PolyHeadsetApi(
            IAsserts asserts,
            ILoggerFactory loggerFactory,
            ISchedulerProvider schedulerProvider)
        {
            _logger = loggerFactory.Get<PolyHeadsetApi>();
            _asserts = asserts;

            // Defer postpones creating the singleton, and so registering the SDK handler, until
            // the first subscription. Events are moved to the main scheduler before logging and
            // sharing. Publish().RefCount() lets all subscribers share one upstream subscription
            // and drops it when the last one leaves.
            PolyEventStream = Observable
                .Defer(() => CallEventSingleton.Instance.EventStream)
                .ObserveOn(schedulerProvider.Main)
                .Do(polyEvent => _logger.Debug("Event: {State}", polyEvent))
                .Publish().RefCount();
        }

        /// <summary>
        /// Each subscription calls ConnectHeadset once and emits its result; disposing that
        /// subscription always calls DisconnectHeadset, which takes no id, so only one live
        /// subscription should hold a headset at a time.
        /// </summary>
        public IObservable<bool> ConnectHeadset(string id)
        {
            _logger.Debug("ConnectHeadset: {Id}", id);
            
            return Observable.Create<bool>(subscriber =>
            {
                _asserts.AssertMainThread();
                
                bool connected = CallControl.ConnectHeadset(id);
                subscriber.OnNext(connected);

                _logger.Debug("Headset {Id} created", id);

                return Disposable.Create(() =>
                {
                    _asserts.AssertMainThread();

                    _logger.Debug("Headset {Id} disposed", id);

                    CallControl.DisconnectHeadset();
                });
            });
        }

        /// <summary>
        /// Throws for any PolyCommand value that is not listed here.
        /// </summary>
        private static CallState PolyCommandToCallState(PolyCommand polyCommand)
        {
            return polyCommand switch
            {
                PolyCommand.Off => CallState.Off,
                PolyCommand.Incoming => CallState.Incoming,
                PolyCommand.Outgoing => CallState.Outgoing,
                PolyCommand.Active => CallState.Active,
                PolyCommand.ActiveAndIncoming => CallState.ActiveAndIncoming,
                PolyCommand.ActiveAndHeld => CallState.ActiveAndHeld,
                PolyCommand.Hold => CallState.Hold,
                _ => throw new ArgumentOutOfRangeException(nameof(polyCommand), polyCommand, null)
            };
        }

        public void Execute(PolyCommand command)
        {
            _asserts.AssertMainThread();
            
            bool success = CallControl.SetCallState(PolyCommandToCallState(command));

            _logger.Debug("Set: {Command} {Result}", command, success ? "Success" : "Failed");
        }

        public void SetMute(bool isMuted)
        {
            _asserts.AssertMainThread();
            
            bool success = CallControl.SetMuteState(isMuted);

            _logger.Debug("Mute: {IsMuted} {Result}", isMuted, success ? "Success" : "Failed");
        }
    }

    public sealed class PolyManager : IVendorDevicesRepo
    {
        private readonly IAsserts _asserts;
        private readonly ILogger _logger;
        public Vendor Vendor { get; } = Vendor.Plantronics;

        private readonly BehaviorSubject<bool> _enabledSubj = new BehaviorSubject<bool>(false);
        private readonly ReplaySubject<string> _desiredDeviceIdSubj = new ReplaySubject<string>(1);

        public IObservable<DeviceRepoState> StateStream { get; }
        public IObservable<bool> IsEnabled => _enabledSubj;

        public PolyManager(
            ILoggerFactory loggerFactory,
            ISchedulerProvider schedulerProvider,
            IAsserts asserts,
            IPolyDevicesService plantronicsDevicesService,
            PolyFactory factory)
        {
            _logger = loggerFactory.Get<PolyManager>();
            _asserts = asserts;

            // While disabled the state is Initial and no HID queries run. Toggling to enabled
            // starts a fresh query because of SwitchMap. DistinctUntilChanged on the input ignores
            // repeated SetEnabled calls with the same value.
            var repoStream = _enabledSubj
                .DistinctUntilChanged()
                .SwitchMap(isEnabled =>
                {
                    return isEnabled
                        ? Observable.CombineLatest(
                            _desiredDeviceIdSubj.StartWith(string.Empty).ObserveOn(schedulerProvider.Main),
                            plantronicsDevicesService.GetPolyHeadsetsStream(schedulerProvider.Main),
                            (desiredDeviceId, allDevices) =>
                            {
                                _asserts.AssertMainThread();
                                // A failed query is logged and reported as Initial instead of an
                                // error, which keeps the state stream alive for the next device
                                // list update.
                                if (allDevices.IsFailure())
                                {
                                    _logger.Error(allDevices.Error, "Failed to get plantronics headsets");
                                    return DeviceRepoState.Initial;
                                }

                                var availableDevices = allDevices.Value
                                    .Select(d => new Device(d.Id, Vendor.Plantronics, d.Name, 0))
                                    .ToReadOnlyList();

                                return new DeviceRepoState(
                                    availableDevices,
                                    availableDevices.FirstOrDefault(device => device.Id == desiredDeviceId), desiredDeviceId
                                    , InitialSearchCompleted: true);
                            })
                        : Observable.Return(DeviceRepoState.Initial);
                })
                .ObserveOn(schedulerProvider.Main)
                .DistinctUntilChanged()
                .Replay(1).RefCount();

            // subscribe PolyCallHandler
            repoStream
                .Select(repo => repo.ActiveDevice)
                .DistinctUntilChanged()
                .SwitchMap(activeDevice =>
                {
                    _asserts.AssertMainThread();
                    if (activeDevice != null)
                    {
                        return factory.CreatePlantronicsHeadsetStream(PolyDevice.CreateFromDevice(activeDevice), schedulerProvider.Main)
                            .SwitchMap(polyDevice =>
                            {
                                // A null headset means it is disconnected or the connect call
                                // failed, so no call handler exists until a connected value
                                // arrives. SwitchMap has already disposed any earlier handler at
                                // that point.
                                if (polyDevice == null)
                                {
                                    return Observable.Empty<PolyCallHandler>();
                                }

                                return factory.CreatePlantronicsCallHandlerStream(polyDevice);
                            });
                    }
                    else
                    {
                        return Observable.Empty<PolyCallHandler>();
                    }
                })
                .ObserveOn(schedulerProvider.Main)
                .Subscribe(_ =>
                {
                }, error =>
                {
                    _asserts.NeverHappens(error, "Failed to create PlantronicsCallHandler");
                    _logger.Error(error, "Failed to create PlantronicsCallHandler");
                });

            StateStream = repoStream;
        }

        public void SelectDevice(string deviceId)
        {
            // ReplaySubject(1) keeps the last selection, so a device chosen while disabled still
            // applies once the manager is enabled.
            _desiredDeviceIdSubj.OnNext(deviceId);
        }

        public void SetEnabled(bool enabled)
        {
            _enabledSubj.OnNext(enabled);
        }
    }
}
