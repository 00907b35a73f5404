/*
 * Tracks which call-control headsets from one vendor SDK are present, keeps the user's chosen one
 * connected, and publishes the combined state. SetEnabled and SelectDevice push into two subjects.
 * While enabled, device-list events and selection events are merged and folded into a
 * DeviceRepoState by OnDevicesUpdateAsync and OnNewDesireAsync. A connect builds a multi-call
 * control seeded from the current calls and wraps it in a CallWatcher, the only connection handle
 * kept, which Disconnect disposes. The constructor subscribes once so the pipeline runs with no
 * outside subscriber, and StateStream replays the latest state on the main scheduler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using _talraNo.Data.Dialer;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.Modules.EasyCallControl;
using Fenlario.NET.Sdk.Modules.EasyCallControl.Types;
using ILogger = Serilog.ILogger;

namespace _talraNo.Headsets.Fenlario
{
    public class FenlarioService : IVendorDevicesRepo
    {
        private readonly ILogger _logger;
        private readonly Lazy<global::Fenlario.NET.Sdk.Core.Types.IApi?> _fenlarioApi;
        private readonly Lazy<IEasyCallControlFactory?> _eccFactory;
        private readonly ILoggerFactory _loggerFactory;
        private readonly ICallManager _callManager;
        private readonly ICallSelector _callSelector;
        private readonly IProfileRegistry _profileRegistry;
        private readonly IProfileSettingsService _profileSettingsService;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IAsserts _asserts;
        
        /// <summary>
        /// Carries SelectDevice calls. A plain Subject holds no value, so a selection reaches the
        /// state only if the pipeline is listening when it is made.
        /// </summary>
        private readonly Subject<string> _selectDeviceSubj = new Subject<string>();
        /// <summary>
        /// Starts false, so the constructor's own subscription first yields DeviceRepoState.Empty.
        /// Each new IsEnabled subscriber receives the current flag at once.
        /// </summary>
        private readonly BehaviorSubject<bool> _enabledSubj = new BehaviorSubject<bool>(false);
        
        /// <summary>
        /// Set only by ConnectAsync and cleared by Disconnect. It is non-null only while a watcher
        /// for the active headset exists.
        /// </summary>
        private CallWatcher? _callWatcher;

        public FenlarioService(
            ILoggerFactory loggerFactory, 
            ICallManager callManager,
            ICallSelector callSelector,
            IProfileRegistry profileRegistry,
            IProfileSettingsService profileSettingsService,
            ISchedulerProvider schedulerProvider,
            IAsserts asserts)
        {
            this._callManager = callManager;
            this._loggerFactory = loggerFactory;
            this._callSelector = callSelector;
            this._profileRegistry = profileRegistry;
            this._profileSettingsService = profileSettingsService;
            this._schedulerProvider = schedulerProvider;
            this._asserts = asserts;
            this._logger = loggerFactory.Get<FenlarioService>();

            global::Fenlario.NET.Sdk.Core.Config sdkConfig =
                new global::Fenlario.NET.Sdk.Core.Config(
                    "YOUR-FENLARIO-APP-ID", 
                    "BRIVOLIA-softphone-win", 
                    "BRIVOLIA");
            
            // The SDK is initialised only on first use of Value; a FenlarioException is logged and
            // turned into null, so every later use sees "no SDK" and never retries.
            this._fenlarioApi = new Lazy<global::Fenlario.NET.Sdk.Core.Types.IApi?>(() =>
            {
                try
                {
                    return global::Fenlario.NET.Sdk.Core.Init.InitSdk(sdkConfig);
                }
                catch (global::Fenlario.NET.Sdk.ToolsAndHelpers.FenlarioException e)
                {
                    _logger.Error(e, "Failed to initialize Fenlario api");
                    return null;
                }
            });
            
            // Reading this Value also reads the lazy SDK, so it can trigger SDK initialisation. It
            // stays null whenever that initialisation failed.
            this._eccFactory = new Lazy<IEasyCallControlFactory?>(() =>
            {
                if (this._fenlarioApi.Value == null) 
                    return null;

                return new EasyCallControlFactory(this._fenlarioApi.Value);
            });

            // Starts with an empty id, meaning no selection, and drops repeats, so calling
            // SelectDevice("A") twice yields one NewDesire("A"). Each new subscription begins
            // again from the empty id.
            IObservable<IRepoEvent.NewDesire> desiredDeviceStream = this._selectDeviceSubj
                .StartWith(string.Empty)
                .DistinctUntilChanged()
                .Select(devId => new IRepoEvent.NewDesire(devId));

            
            // A false flag drops any connection and emits the empty state. Equal consecutive
            // states are dropped by DistinctUntilChanged, and Replay(1) with RefCount hands late
            // subscribers the latest one.
            IObservable<DeviceRepoState> allState = this._enabledSubj
                .SwitchMap(enabled =>
                {
                    if (!enabled)
                    {
                        this.Disconnect();
                        return Observable.Return(DeviceRepoState.Empty);
                    }

                    // Device updates and selections are folded starting from
                    // DeviceRepoState.Empty. Each event is mapped to an observable of the next
                    // state, produced by the matching async handler.
                    return Observable.Merge(
                            CreateDevicesUpdateStream(),
                            desiredDeviceStream)
                        .ScanConcat(DeviceRepoState.Empty, (state, ev) =>
                        {
                            IObservable<DeviceRepoState> stateStream = ev switch
                            {
                                IRepoEvent.DevicesUpdate devsUpdate => OnDevicesUpdate(state, devsUpdate.Devices),
                                IRepoEvent.NewDesire newDesire => OnNewDesire(state, newDesire.DeviceId),
                                _ => throw new ArgumentOutOfRangeException(nameof(ev), "Unknown DeviceRepoEvent"),
                            };

                            // Each successful transition is logged with its event. On failure, the
                            // event is logged together with the state it started from, and
                            // OnErrorComplete receives the exception to log it.
                            return stateStream
                                .Do(
                                    newState => _logger.Debug("State - OK - {DevRepoEvent} => {RepoState}", ev, newState),
                                    error => _logger.Error("State - FAIL - {DevRepoEvent}, current state {RepoState}", ev, state))
                                .OnErrorComplete(e => 
                                    _logger.Error(e, "State change failed"));
                        });
                })
                .DistinctUntilChanged()
                .Replay(1)
                .RefCount();

            // Connects the shared pipeline from construction, so enabling and selecting take
            // effect even before anything observes StateStream.
            allState.Subscribe();
            StateStream = allState
                .ObserveOn(schedulerProvider.Main);
        }

        private IObservable<DeviceRepoState> OnNewDesire(DeviceRepoState repoState, string deviceId)
        {
            return OnNewDesireAsync(repoState, deviceId).ToObservable();
        }
        
        /// <summary>
        /// Resolves a selection against the known device list and returns the next state.
        /// DesiredDeviceId is always set to the requested id, so a device that is absent now can
        /// still be connected by OnDevicesUpdateAsync when it appears. Example: with devices [A, B]
        /// and A active, desiring B disconnects A, connects B and returns ActiveDevice B.
        /// </summary>
        private async Task<DeviceRepoState> OnNewDesireAsync(DeviceRepoState repoState, string desiredDeviceId)
        {
            // An empty id clears the selection and drops any active connection.
            if (desiredDeviceId.IsEmpty())
            {
                if (repoState.ActiveDevice != null)
                {
                    Disconnect();
                }

                return repoState with
                {
                    ActiveDevice = null,
                    DesiredDeviceId = string.Empty
                };
            }

            Device? desiredDevice = repoState.Devices.FirstOrDefault(dev => dev.Id == desiredDeviceId);

            // The device is not listed yet. The connection is dropped, but the id is remembered
            // for a later device update.
            if (desiredDevice == null)
            {
                Disconnect();
                
                return repoState with { DesiredDeviceId = desiredDeviceId, ActiveDevice = null };
            }

            // The device is already active, so no reconnect is needed.
            if (repoState.ActiveDevice?.Id == desiredDeviceId)
            {
                return repoState with
                {
                    DesiredDeviceId = desiredDeviceId
                };
            }

            if (repoState.ActiveDevice != null)
            {
                Disconnect();
            }

            // A failed connect disposes any partly built watcher. The desire is still recorded,
            // with no active device.
            try
            {
                await ConnectAsync(desiredDevice);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Failed to connect headset {HeadsetName}", desiredDevice.Name);
                Disconnect();

                return repoState with
                {
                    ActiveDevice = null,
                    DesiredDeviceId = desiredDeviceId,
                };
            }
            
            return repoState with
            {
                ActiveDevice = desiredDevice,
                DesiredDeviceId = desiredDeviceId,
            };
        }

        /// <summary>
        /// Builds the headset connection. It returns without a watcher when the SDK is unavailable
        /// or the device is gone. A watcher already in _callWatcher is overwritten, not disposed,
        /// so Disconnect must run first whenever one may exist.
        /// </summary>
        private async Task ConnectAsync(Device device)
        {
            if (_fenlarioApi.Value == null || _eccFactory.Value == null)
                return;
            
            // Matches on the SDK id's Id, the same value CreateDevicesUpdateStream copies into
            // Device.Id.
            global::Fenlario.NET.Sdk.Core.Types.IDevice? fenlarioDev = _fenlarioApi.Value.CurrentDevices.FirstOrDefault(a => a.Id.Id == device.Id);

            if (fenlarioDev == null)
            {
                _logger.Warning("Device {DeviceName} not found", device.Name);
                return;
            }

            // Snapshots the current calls so the headset starts in step with them. Example: one
            // active call and one ringing call, with the selected call muted, gives a count of 2
            // and muted true.
            var initState = await this.GetInitialStateAsync();
            
            _logger.Debug("Initialize headset {HeadsetName} with the state o={OngoingCalls}, m={MuteState}, h={HoldState}", 
                fenlarioDev.Name,
                initState.OngoingCallIds.Count,
                initState.IsMuted,
                initState.IsOnHold);

            MultiInitialState multiInitState = new MultiInitialState((uint)initState.OngoingCallIds.Count, initState.IsMuted, initState.IsOnHold);
            
            // Ongoings and Incomings share this one multi-call control. WatcherListener routes to
            // both, and the CallWatcher built from them is what Disconnect later disposes.
            IMultiCallControl mcc = await _eccFactory.Value.CreateMultiCallControl(fenlarioDev, multiInitState);
            var ongoing = new Ongoings(mcc, 
                initState.OngoingCallIds, 
                this._callManager, 
                this._callSelector, 
                this._loggerFactory, 
                this._profileRegistry,
                this._profileSettingsService,
                this._schedulerProvider,
                this._asserts);

            var incomings = new Incomings(mcc, ongoing, this._loggerFactory, _schedulerProvider, this._callManager, this._asserts);
            var watcher = new WatcherListener(incomings, ongoing);
            _callWatcher = new CallWatcher(mcc, this._callManager, this._callSelector, watcher, _loggerFactory);
        }

        /// <summary>
        /// Does nothing when no watcher exists, so callers may invoke it without checking.
        /// </summary>
        private void Disconnect()
        {
            _callWatcher?.Dispose();
            _callWatcher = null;
        }

        private IObservable<DeviceRepoState> OnDevicesUpdate(DeviceRepoState repoState, ReadOnlyList<Device> devices)
        {
            return OnDevicesUpdateAsync(repoState, devices).ToObservable();
        }
        
        /// <summary>
        /// Stores the new device list and marks the first search as done on every update. With no
        /// active device but a remembered desire, the desired device is connected as soon as it
        /// appears. Example: active A, then update [B], disconnects and clears the active device
        /// but keeps DesiredDeviceId "A". A later update [A, B] then reconnects A.
        /// </summary>
        private async Task<DeviceRepoState> OnDevicesUpdateAsync(DeviceRepoState repoState, ReadOnlyList<Device> devices)
        {
            if (repoState.ActiveDevice == null)
            {
                if (repoState.DesiredDeviceId.IsEmpty())
                {
                    return repoState with
                    {
                        Devices = devices,
                        InitialSearchCompleted = true
                    };
                }
                
                Device? newDesiredDevice = devices.FirstOrDefault(dev => dev.Id == repoState.DesiredDeviceId);
                
                if (newDesiredDevice != null)
                {
                    // Not wrapped in a try, so a failure here fails this event's state stream,
                    // which the pipeline logs.
                    await ConnectAsync(newDesiredDevice);
                    
                    return repoState with
                    {
                        Devices = devices,
                        ActiveDevice = newDesiredDevice,
                        InitialSearchCompleted = true
                    };
                }

                return repoState with
                {
                    Devices = devices,
                    InitialSearchCompleted = true
                };
            }
            else
            {
                // The active device is kept only while its id is still in the new list.
                bool deviceStillPresent = devices.Any(dev => dev.Id == repoState.ActiveDevice.Id);
                
                if (deviceStillPresent)
                {
                    return repoState with
                    {
                        Devices = devices,
                        InitialSearchCompleted = true
                    };
                }
                
                Disconnect();

                return repoState with
                {
                    Devices = devices,
                    ActiveDevice = null,
                    InitialSearchCompleted = true
                };
            }
        }
        
        /// <summary>
        /// Reads one value from each call stream. Awaiting Take(1) yields the first element and
        /// throws if the stream completes empty. Mute and hold come from the selected call only,
        /// and both are false when no call is selected.
        /// </summary>
        private async Task<InitalState> GetInitialStateAsync()
        {
            IEnumerable<AllCallInfo> initialState = await _callManager.AllCallInfoStream.Take(1);
            IEnumerable<AllCallInfo> ongoingState = initialState.Where(callInfo => IsOngoing(callInfo.State.Status));
            List<string> callIds = ongoingState.Select(callInfo => callInfo.Call.Id).ToList();

            ICall? selectedCall = await _callSelector.SelectedCallStream.Take(1);

            bool selectedCallIsMuted;
            bool selectedCallIsHeld;

            if (selectedCall != null)
            {
                CallState initialCallState = await selectedCall.GetCallStateStream().Take(1);

                selectedCallIsMuted = initialCallState.IsMuted;
                // Only the OnHold and OnHoldAndHeld statuses count as held; the plain Held status
                // does not.
                selectedCallIsHeld = initialCallState.Status is CallStatus.OnHold or CallStatus.OnHoldAndHeld;
            }
            else
            {
                selectedCallIsMuted = false;
                selectedCallIsHeld = false;
            }

            return new InitalState(callIds, selectedCallIsMuted, selectedCallIsHeld);
        }
        
        /// <summary>
        /// Yields no events when the SDK or the call-control factory is unavailable, so only
        /// selection events then drive the state.
        /// </summary>
        private IObservable<IRepoEvent> CreateDevicesUpdateStream()
        {
            if (this._fenlarioApi.Value == null || this._eccFactory.Value == null)
            {
                return Observable.Empty<IRepoEvent>();
            }
            
            // Keeps only devices that support easy call control, maps each to a Device with this
            // vendor, drops lists equal to the previous one, and delivers the rest on the main
            // scheduler.
            return this._fenlarioApi.Value.DeviceList
                .Select(devs =>
                    devs
                        .Where(dev => _eccFactory.Value.SupportsEasyCallControl(dev))
                        .Select(dev => new Device(dev.Id.Id, Vendor.Fenlario, dev.Name))
                        .ToReadOnlyList())
                .DistinctUntilChanged()
                .Select(devs => new IRepoEvent.DevicesUpdate(devs))
                .ObserveOn(this._schedulerProvider.Main);
        }

        /// <summary>
        /// Observed on the main scheduler, so subscribers receive state there.
        /// </summary>
        public IObservable<DeviceRepoState> StateStream { get; }
        public Vendor Vendor => Vendor.Fenlario;
        public IObservable<bool> IsEnabled => _enabledSubj;

        public void SetEnabled(bool enabled)
        {
            _enabledSubj.OnNext(enabled);
        }

        /// <summary>
        /// Passing an empty id clears the selection.
        /// </summary>
        public void SelectDevice(string deviceId)
        {
            _logger.Debug("SelectDevice {HeadsetDeviceId}", deviceId);
            _selectDeviceSubj.OnNext(deviceId);
        }

        /// <summary>
        /// Ringing and the hold states count as ongoing. Held, Dialing, Disconnected and any other
        /// status do not. Example: calls in Active, Ringing and Dialing give two ongoing ids.
        /// </summary>
        private static bool IsOngoing(CallStatus callStatus)
        {
            switch (callStatus)
            {
                case CallStatus.Activation:
                case CallStatus.Active:
                case CallStatus.OnHold:
                case CallStatus.OnHoldAndHeld:
                case CallStatus.Ringing:
                    return true;
                case CallStatus.Held:
                case CallStatus.Dialing:
                case CallStatus.Disconnected:
                default:
                    return false;
            }
        }

        /// <summary>
        /// Snapshot passed from GetInitialStateAsync to ConnectAsync. Only the count of
        /// OngoingCallIds reaches the SDK, while the ids themselves go to Ongoings.
        /// </summary>
        private record InitalState(
            List<string> OngoingCallIds,
            bool IsMuted,
            bool IsOnHold);
        
        /// <summary>
        /// Events folded into the state. The constructor's switch handles DevicesUpdate and
        /// NewDesire and throws ArgumentOutOfRangeException for any other.
        /// </summary>
        private interface IRepoEvent
        {
            public sealed record DevicesUpdate(ReadOnlyList<Device> Devices) : IRepoEvent;
            public sealed record NewDesire(string DeviceId) : IRepoEvent;

            public sealed record InitializationCompleted : IRepoEvent
            {
                public static readonly InitializationCompleted Instance = new InitializationCompleted();
            }
        }
    }
}
