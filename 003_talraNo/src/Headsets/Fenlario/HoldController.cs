/*
 * Keeps the hold status of the selected call and the headset's hold state in step, in both
 * directions. The headset's HoldState stream and the selected call's status stream are each
 * reduced to distinct events. Scan then merges and folds them into one State that records which
 * side changed last. After a second with no new events, the latest State is applied one at a time:
 * a headset change goes to the call, and a call change goes to the headset.
 */
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using Fenlario.NET.Sdk.Modules.EasyCallControl.Types;
using Serilog;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace _talraNo.Headsets.Fenlario;

public sealed class HoldController : IDisposable
{
    private readonly IMultiCallControl _mcc;
    private readonly ICallSelector _callSelector;
    private readonly ILogger _log;
    /// <summary>
    /// Holds the single merged pipeline subscription that Dispose releases.
    /// </summary>
    private readonly CompositeDisposable _subscriptions = new ();

    /// <summary>
    /// <para>
    /// Used to synchronize the hold state between BRIVOLIA and the Fenlario headset.
    /// Note: Presses on the headset hold button seem to not be reported to the application (see <see cref="IMultiCallControl.LastButtonAction"/>), but instead just triggers
    /// increments/decrements on the <see cref="IMultiCallControl.HoldState"/> number (which is observable).
    /// </para>
    /// <para>
    /// Based on findings, here's some descriptions of what events lead to what HoldState increments/decrements.
    /// 1 - Click hold/resume button once: HoldState +1 or -1
    /// 2 - Hold call and press hold/resume button once: HoldState = 0, LastBUttonAction = HOLD_DOWN
    /// 3 - Click busy button while untiled from UC: HoldState +1 or -1
    /// 4 - Click busy button while untiled from UC and held: HoldState = 0
    /// 5 - Click MUTE button: no change in 
    /// 6 - Click MUTE while held and untiled from UC: HoldState = -1
    /// </para>
    /// </summary>
    public HoldController(IMultiCallControl mcc, ICallSelector callSelector, ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory, IAsserts asserts)
    {
        _mcc = mcc;
        _callSelector = callSelector;
        _log = loggerFactory.Get<HoldController>();

        // Repeated headset values are dropped, so a second HELD after HELD triggers nothing.
        // Values are observed on the same main scheduler that the throttle below uses.
        var headsetHoldState = mcc.HoldState
            .ObserveOn(schedulerProvider.Main)
            .DistinctUntilChanged()
            .Select(static holdState => (IStateEvent)new IStateEvent.Headset(holdState));

        // SwitchMap drops the previous call's status stream whenever the selection changes. With
        // no selected call the status is null, which counts as not on hold.
        var callState = callSelector.SelectedCallStream
            .SwitchMap(call =>
            {
                if (call == null)
                    return Observable.Return((CallStatus?)null);

                return call.GetCallStateStream().Select(static state => (CallStatus?)state.Status);
            })
            .DistinctUntilChanged()
            .Select(status =>
            {
                _log.Verbose("Call status {CallStatus}", status);
                // Only OnHold and OnHoldAndHeld map to true. The boolean is then filtered again
                // for distinct values, so a move between two other statuses, such as Active to
                // Held, emits nothing.
                return status switch
                {
                    CallStatus.OnHold or CallStatus.OnHoldAndHeld => true,
                    _ => false
                };
            })
            .DistinctUntilChanged()
            .Select(static onHold => (IStateEvent)new IStateEvent.Call(onHold));

        // Scan starts from NOT_SET and not on hold, and each event overwrites only its own side.
        // Throttle passes a State only after one quiet second, so a burst of updates collapses
        // into its last State. ConcatMap waits for each async action to finish before starting the
        // next.
        Observable.Merge(headsetHoldState, callState)
            .Do(update => _log.Debug("State update - {HoldControllerStateUpdate}", update))
            .Scan(new State(global::Fenlario.NET.Sdk.Modules.EasyCallControl.Types.HoldState.NOT_SET, IsCallOnHold: false, LastChangedHeadset: false), (state, update) => update switch
            {
                IStateEvent.Call e => state with { IsCallOnHold = e.IsCallOnHold, LastChangedHeadset = false },
                IStateEvent.Headset u => state with { HeadsetState = u.HoldState, LastChangedHeadset = true},
                _ => throw new System.Exception("Unknown update type")
            })
            .Throttle(TimeSpan.FromSeconds(1), schedulerProvider.Main)
            .ConcatMap(state =>
            {
                _log.Debug("Processing {HoldControllerState}", state);
                return Observable.FromAsync(async () =>
                {
                    // Example: the headset reports HELD and nothing else arrives within the
                    // second. LastChangedHeadset is true, so the call is changed, not the headset.
                    if (state.LastChangedHeadset)
                        await ChangeCallStatusAsync(state.HeadsetState);
                    else
                        await ChangeHeadsetStatusAsync(state.IsCallOnHold);
                });
            })
            .Subscribe(asserts, "Fenlario hold state")
            .DisposeWith(_subscriptions);
    }

    /// <summary>
    /// Reads the selected call and its status once, then holds or activates the call only when the
    /// headset state disagrees with it. Any other pairing is logged and ignored.
    /// </summary>
    private async Task ChangeCallStatusAsync(HoldState holdState)
    {
        var call = await _callSelector.SelectedCallStream
            .Take(1)
            .GetAwaiter();
        if (call == null)
        {
            _log.Warning("ChangeCallStatusAsync - no active halls {HeadsetHoldState}", holdState);
            return;
        }

        var callStatus = (await call
            .GetCallStateStream()
            .Take(1)
            .GetAwaiter())
            .Status;

        switch (callStatus)
        {
            // The when guard covers both statuses, so an Active or Held call is put on hold only
            // if the headset reports HELD.
            case CallStatus.Active or CallStatus.Held when holdState == global::Fenlario.NET.Sdk.Modules.EasyCallControl.Types.HoldState.HELD:
                _log.Verbose("ChangeCallStatusAsync - hold (callStatus={CallStatus}, holdState={HeadsetHoldState})", callStatus, holdState);
                call.Hold();
                return;
                
            // Example: an OnHold call with headset RESUMED is activated, while OnHold with HELD
            // falls to default.
            case CallStatus.OnHold or CallStatus.OnHoldAndHeld when holdState == global::Fenlario.NET.Sdk.Modules.EasyCallControl.Types.HoldState.RESUMED:
                _log.Verbose("ChangeCallStatusAsync - activate (callStatus={CallStatus}, holdState={HeadsetHoldState})", callStatus, holdState);
                call.Activate();
                return;

            default:
                _log.Verbose("ChangeCallStatusAsync - ignored (callStatus={CallStatus}, holdState={HeadsetHoldState})", callStatus, holdState);
                return;
        }
    }

    /// <summary>
    /// Pushes the call's hold flag to the headset, acting only when the headset reports an ongoing
    /// call and its state is the opposite one.
    /// </summary>
    private async Task ChangeHeadsetStatusAsync(bool onHold)
    {
        _log.Debug("ChangeHeadsetStatusAsync - onHold={OnHoldStatus}", onHold);
        try
        {
            // Lifting to int? makes a stream that completes without a value yield null rather than
            // 0. Both null and 0 stop here.
            var callsNumber = await _mcc.OngoingCalls
                .Select(static callsNumber => new int?(callsNumber))
                .FirstOrDefaultAsync().GetAwaiter();

            if (callsNumber == null)
                _log.Warning("ChangeHeadsetStatusAsync - has no callsNumber value");

            if ((callsNumber ?? 0) == 0)
            {
                _log.Warning("ChangeHeadsetStatusAsync - No call to apply holdState status (onHold={HoldStatus})", onHold);
                return;
            }

            // The same lifting makes an empty stream give null instead of the enum's default
            // value.
            var currentState = await _mcc.HoldState
                .Select(static holdState => new HoldState?(holdState))
                .FirstOrDefaultAsync().GetAwaiter();

            if (currentState == null)
            {
                _log.Warning("ChangeHeadsetStatusAsync - no current state");
                return;
            }

            // Hold is sent only from RESUMED and Resume only from HELD. NOT_SET, or a state that
            // already matches, is skipped.
            if (onHold)
            {
                if (currentState == HoldState.RESUMED)
                {
                    await _mcc.Hold();
                    return;
                }

                _log.Debug("ChangeHeadsetStatusAsync - skipped putting on hold");
                return;
            }

            if (currentState == HoldState.HELD)
            {
                await _mcc.Resume();
                return;
            }

            _log.Debug("ChangeHeadsetStatusAsync - skipped retrieving");
        }
        catch (global::Fenlario.NET.Sdk.ToolsAndHelpers.FenlarioException e)
        {
            // Only FenlarioException is caught and logged here; any other exception faults the
            // returned task.
            _log.Error(e, "Failed to set holdState status");
        }
    }

    public void Dispose()
    {
        // Ends the merged subscription, so no further events are processed.
        _subscriptions.Dispose();
    }

    /// <summary>
    /// Closed set of events fed to Scan; any other implementation would make Scan throw.
    /// </summary>
    private interface IStateEvent
    {
        public record struct Headset(global::Fenlario.NET.Sdk.Modules.EasyCallControl.Types.HoldState HoldState) : IStateEvent;

        public record struct Call(bool IsCallOnHold) : IStateEvent;
    }

    /// <summary>
    /// Folded state: the latest headset value, the latest call hold flag, and whether the headset
    /// supplied the most recent event, which picks the direction of the sync.
    /// </summary>
    private sealed record State(
        global::Fenlario.NET.Sdk.Modules.EasyCallControl.Types.HoldState HeadsetState, 
        bool IsCallOnHold,
        bool LastChangedHeadset);
}
