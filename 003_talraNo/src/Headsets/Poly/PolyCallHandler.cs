using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using CallControlSDK;
using ReactiveUI;
using Serilog;
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using CallState = _talraNo.Telephony.Core.CallState;

namespace _talraNo.Headsets.Poly;

public sealed class PolyCallHandler : IDisposable
{
    private readonly ILogger _logger;
    private readonly ICallManager _callManager;
    private readonly IAsserts _asserts;
    private readonly IDialerModel _dialerModel;
    /// <summary>
    /// Only a command that stays unchanged for 800 ms reaches the headset. For example, Ringing
    /// then Active 300 ms later sends just Active. DistinctUntilChanged after the throttle drops a
    /// repeat of the last command sent.
    /// </summary>
    private readonly TimeSpan CommandThrottleDelayMs = TimeSpan.FromMilliseconds(800);
    private readonly CompositeDisposable _subscriptions = new CompositeDisposable();
    private readonly InstanceCounter<PolyCallHandler> _instanceCounter = new InstanceCounter<PolyCallHandler>();

    public PolyCallHandler(
        IPolyHeadset headset, IPolyHeadsetApi polyHeadsetApi, IAsserts asserts, ICallManager callManager,
        ILoggerFactory loggerFactory, IDialerModel dialerModel,
        ISchedulerProvider schedulerProvider
    )
    {
        _logger = loggerFactory.Get<PolyCallHandler>();
        _callManager = callManager;
        _asserts = asserts;
        _dialerModel = dialerModel;

        _instanceCounter.DisposeWith(_subscriptions);

        // 1. from a headset to the app
        _dialerModel.SelectedCallStream
            .SwitchMap(
                selectedCall => polyHeadsetApi.PolyEventStream
                    .SwitchMap(
                        polyEvent => Observable
                            .FromAsync(
                                () => OperationResult.ExecuteSafelyAsync(() => HeadsetToSoftphoneAsync(polyEvent, selectedCall), true),
                                schedulerProvider.Main
                            )
                    )
            )
            .Subscribe(
                result => {
                    // Headset events are bound to the call selected when they arrive: a new
                    // selection replaces the inner subscription, and each new headset event
                    // cancels any handling still running for the previous one. Failures come back
                    // as results rather than as errors, so one bad event does not end the stream.
                    if (result.IsFailure()) {
                        _logger.Error(result.Error, "Failed to process headset event");
                        _asserts.NeverHappens(result.Error, "Failed to process headset event");
                    }
                },
                error => {
                    _logger.Error(error, "Headset → Softphone event stream failed");
                    _asserts.NeverHappens(error, "Headset → Softphone event stream failed");
                }
            )
            .DisposeWith(_subscriptions);

        // 2. From the app to headset
        _callManager
            .CallsStream
            .SwitchMap(
                calls => Observable.CombineLatest(
                    calls.Select(call => call.GetCallStateStream())
                )
            )
            .Select(SoftphoneToHeadset)
            .Do(cmd => { _logger.Debug("Command: {Command}", cmd); })
            .WhereNotNull()
            .Throttle(CommandThrottleDelayMs)
            .DistinctUntilChanged()
            .ObserveOn(schedulerProvider.Main)
            .Subscribe(
                (command) => {
                    // This pattern unwraps the nullable command before it is sent to the headset.
                    if (command is { } cmd) {
                        headset.Execute(cmd);
                    }
                },
                (error) => {
                    _asserts.NeverHappens(error, "Failed to process softphone event to Poly headset");
                    _logger.Error(error, "Failed to process softphone event to Poly headset");
                }
            )
            .DisposeWith(_subscriptions);

        // 3. From the app to headset (mute state from selected call)
        _dialerModel.SelectedCallStream
            .SwitchMap(selectedCall => selectedCall?.GetCallStateStream().Select(callState => callState.IsMuted) ?? Observable.Empty<bool>())
            .DistinctUntilChanged()
            .Subscribe(
                headset.SetMute,
                error => {
                    // With no selected call the mute stream is empty, so the headset mute stays as
                    // it was until a call is selected.
                    _asserts.NeverHappens(error, "Failed to process mute state to Poly headset");
                    _logger.Error(error, "Failed to process mute state to Poly headset");
                }
            )
            .DisposeWith(_subscriptions);
    }

    private IObservable<IFlashAction> Flash(ICall selectedCall)
    {
        return _callManager.AllCallInfoStream
            .Select(
                allCallInfoList => FlashActionSelector(selectedCall, allCallInfoList)
            )
            .Take(1);
    }

    private static IFlashAction FlashActionSelector(ICall selectedCall, ReadOnlyList<AllCallInfo> allCallInfoList)
    {
        // With one call, Flash holds or activates it. With more calls, it selects the first call
        // whose id differs from the selected one. First throws if every entry carries the selected
        // id.
        if (allCallInfoList.Count == 1) {
            // Reject conference, reject incoming, on hold single call
            return allCallInfoList.Single().State.Status switch {
                CallStatus.Active or CallStatus.Held => new IFlashAction.HoldSelected(), // reject conference, reject on hold single call
                CallStatus.Dialing or CallStatus.Ringing or CallStatus.OnHold or CallStatus.OnHoldAndHeld => new IFlashAction.ActivateSelected(),
                _ => new IFlashAction.Undefined()
            };
        }

        // Reject on hold multi call
        var anotherCallId = allCallInfoList
            .Where(callInfo => callInfo.Call.Id != selectedCall.Id)
            .First().Call.Id;

        return new IFlashAction.Select(anotherCallId);
    }

    private async Task HeadsetToSoftphoneAsync(SdkEvent sdkEvent, ICall? call)
    {
        switch (sdkEvent) {
            case SdkEvent.Answer:
                // Without a selected call, Answer, Hang, Hold, Unhold, Flash and mute events are
                // ignored. Redial works without one.
                if (call != null) {
                    _dialerModel.AnswerCall(call.Id);
                }

                break;
            // Hang and Reject both disconnect the selected call and report the headset as the
            // source.
            case SdkEvent.Hang or SdkEvent.Reject:
                call?.Disconnect(CommandSource.Headset);
                break;
            case SdkEvent.Hold:
                call?.Hold();
                break;
            case SdkEvent.Unhold:
                call?.Activate();
                break;
            case SdkEvent.Redial:
                _dialerModel.Redial();
                break;
            case SdkEvent.Flash:
                await ProcessFlashEventAsync(call);
                break;
            case SdkEvent.Mute:
                await SetMuteStateAsync(call, true);
                break;
            case SdkEvent.Unmute:
                await SetMuteStateAsync(call, false);
                break;
        }
    }

    private async Task ProcessFlashEventAsync(ICall? call)
    {
        if (call is not { }) {
            return;
        }

        // This waits for the first emission of AllCallInfoStream, so it resolves from the current
        // snapshot and does not wait for a change.
        var flashAction = await Flash(call).Take(1).GetAwaiter();

        _logger.Debug("Flash action: {FlashAction}", flashAction);

        switch (flashAction) {
            case IFlashAction.Select select:
                _dialerModel.SelectCall(select.CallId);
                break;
            case IFlashAction.ActivateSelected:
                call.Activate();
                break;
            case IFlashAction.HoldSelected:
                call.Hold();
                break;
            default:
                _logger.Warning("Unknown flash action: {FlashAction}", flashAction);
                break;
        }
    }

    private async Task SetMuteStateAsync(ICall? call, bool toMute)
    {
        if (call is not { }) {
            return;
        }

        var callState = await call.GetCallStateStream().Take(1).GetAwaiter();

        // The mute is toggled only when the current state differs from the request. A repeated
        // Mute or Unmute event therefore changes nothing.
        if (toMute != callState.IsMuted) {
            call.ToggleMute();
        }
    }

    private PolyCommand? SoftphoneToHeadset(IList<CallState> callStates)
    {
        // SoftphoneToHeadset runs on the thread of the call state streams, before ObserveOn, so
        // those streams are expected to emit on the main thread.
        _asserts.AssertMainThread();

        // Calls still in Initialization are left out. If only such calls remain, the headset is
        // turned Off.
        var statuses = callStates
            .Where(state => state.Status != CallStatus.Initialization)
            .Select(state => state.Status)
            .ToArray();

        if (statuses.Length == 0) {
            return PolyCommand.Off;
        }

        if (statuses.Length == 1) {
            return ProcessSingleCallStatus(statuses[0]);
        }

        return ProcessMultiCallStatus(statuses);
    }

    private PolyCommand? ProcessMultiCallStatus(CallStatus[] statuses)
    {
        // Multi-call state: all calls are incoming
        if (statuses.All(status => status == CallStatus.Ringing)) {
            return PolyCommand.Incoming;
        }

        if (statuses.Any(status => status == CallStatus.Ringing)) {
            // Multi-call statuses: one is incoming, another is active
            if (statuses.Any(status => status == CallStatus.Active)) {
                return PolyCommand.ActiveAndIncoming;
            }
        }

        // Multi-call statuses: all are on hold
        if (statuses.All(status => status == CallStatus.OnHold || status == CallStatus.OnHoldAndHeld)) {
            return PolyCommand.Hold;
        }

        // Multi-call statuses: one is on hold, another is active
        if (statuses.Any(status => status == CallStatus.OnHold || status == CallStatus.OnHoldAndHeld)) {
            // Held counts as the active side, matching the single-call mapping where Held becomes
            // Active.
            if (statuses.Any(status => status == CallStatus.Active || status == CallStatus.Held)) {
                return PolyCommand.ActiveAndHeld;
            }
        }

        _logger.Information("Unprocessed multi-call state: {Statuses}", string.Join(", ", statuses));

        // Null means the state is not sent. WhereNotNull drops it, so the headset keeps the last
        // command it received.
        return null;
    }

    private PolyCommand? ProcessSingleCallStatus(CallStatus singleStatus)
    {
        return singleStatus switch {
            CallStatus.Dialing => PolyCommand.Outgoing,
            CallStatus.Ringing => PolyCommand.Incoming,
            CallStatus.Active => PolyCommand.Active,
            CallStatus.OnHold => PolyCommand.Hold,
            CallStatus.Held => PolyCommand.Active,
            CallStatus.OnHoldAndHeld => PolyCommand.Hold,
            CallStatus.Disconnected => PolyCommand.Off,
            _ => HandleUnprocessedCallStatus(singleStatus)
        };
    }

    private PolyCommand? HandleUnprocessedCallStatus(CallStatus status)
    {
        _logger.Error("Unprocessed call status: {Status}", status);
        return null;
    }

    public void Dispose()
    {
        // This ends all three subscriptions and releases the instance counter, which was added to
        // the same container.
        _subscriptions.Dispose();
    }

    // private types
    private interface IFlashAction
    {
        public sealed record HoldSelected : IFlashAction;

        public sealed record ActivateSelected : IFlashAction;

        public sealed record Select(string CallId) : IFlashAction;

        public sealed record Undefined : IFlashAction;
    }
}
