/*
 * Keeps the headset's hold state and the selected call's hold status in step, in both directions.
 * Headset hold changes and selected-call status changes are merged into one stream and folded into
 * a single state that records which side changed last. That state is throttled and then applied to
 * the other side, one sync at a time. A headset change holds or activates the selected call, while
 * a call change holds or resumes the headset. The whole pipeline lives in a composite disposable
 * that Dispose releases.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using Fenlario.NET.Sdk.Modules.EasyCallControl.Types;
using Serilog;
using HoldState = Fenlario.NET.Sdk.Modules.EasyCallControl.Types.HoldState;

namespace _talraNo.Headsets.Fenlario;

/// <summary>
/// Controls the hold state for both the Fenlario headset and BRIVOLIA.
/// </summary>
public sealed class HoldController : IDisposable
{
    /// <summary>
    /// Holds the merged pipeline subscription; disposing it stops all syncing.
    /// </summary>
    private readonly CompositeDisposable _subscriptions = new();
    private readonly IMultiCallControl _mcc;
    private readonly ICallSelector _callSelector;

    private readonly ILogger _log;

    public HoldController(IMultiCallControl mcc, ICallSelector callSelector, ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory)
    {
        _mcc = mcc;
        _callSelector = callSelector;
        _log = loggerFactory.Get<HoldController>();

        IObservable<IStateEvent> headset = mcc.HoldState.ObserveOn(schedulerProvider.Main)
                                              .DistinctUntilChanged()
                                              .Select(IStateEvent (holdState) => new IStateEvent.Headset(holdState));

        // SwitchMap drops the previous call's state stream when the selection changes, and no
        // selected call maps to a null status, which counts as not on hold. The second
        // DistinctUntilChanged suppresses status changes that keep the flag unchanged, such as
        // OnHold to OnHoldAndHeld.
        IObservable<IStateEvent> call = callSelector.SelectedCallStream
                                                    .SwitchMap(call => call is null
                                                                  ? Observable.Return<CallStatus?>(null)
                                                                  : call.GetCallStateStream().Select<CallState, CallStatus?>(state => state.Status))
                                                    .DistinctUntilChanged()
                                                    .Select(status =>
                                                     {
                                                         _log.Verbose("Call status {CallStatus}", status);
                                                         return status is CallStatus.OnHold or CallStatus.OnHoldAndHeld;
                                                     })
                                                    .DistinctUntilChanged()
                                                    .Select(IStateEvent (onHold) => new IStateEvent.Call(onHold));

        // Each event updates only its own field and sets LastChangedHeadset, so the latest state
        // shows which side to follow. The seed assumes no headset calls and no held call until
        // events arrive.
        headset.Merge(call)
               .Do(update => { _log.Debug("State update - {HoldControllerStateUpdate}", update); })
               .Scan(new State(HeadsetState: HoldState.NoOngoingCalls, IsCallOnHold: false, LastChangedHeadset: false), (state, update) =>
                {
                    switch (update)
                    {
                    case IStateEvent.Call e:   return state with { IsCallOnHold = e.IsCallOnHold, LastChangedHeadset = false };
                    case IStateEvent.Headset e: return state with { HeadsetState = e.HoldState, LastChangedHeadset = true };
                    default:                    throw new Exception("Unknown update type");
                    }
                })
               .Throttle(TimeSpan.FromSeconds(1), schedulerProvider.Main)
               .ConcatMap(state =>
                {
                    _log.Debug("Processing {HoldControllerState}", state);
                    return Observable.FromAsync(async () =>
                                     {
                                         // After the throttle, only the last state from a
                                         // one-second quiet window arrives, and ConcatMap finishes
                                         // each sync before starting the next. If the headset
                                         // changed last, the call follows the headset; otherwise
                                         // the headset follows the call.
                                         if (state.LastChangedHeadset)
                                             await ChangeCallStatusAsync(state.HeadsetState);
                                         else
                                             await ChangeHeadsetStatusAsync(state.IsCallOnHold);
                                     });
                })
               .Subscribe()
               .DisposeWith(_subscriptions);
    }

    /// <summary>
    /// Snapshot of both sides plus the origin of the latest event.
    /// </summary>
    private record State(HoldState HeadsetState, bool IsCallOnHold, bool LastChangedHeadset);

    private interface IStateEvent
    {
        /// <summary>
        /// Fire when the hold state changes on the headset
        /// </summary>
        public record struct Headset(HoldState HoldState) : IStateEvent;

        /// <summary>
        /// Fire when the call state changes in BRIVOLIA
        /// </summary>
        public record struct Call(bool IsCallOnHold) : IStateEvent;
    }

    private async Task ChangeCallStatusAsync(HoldState holdState)
    {
        // Reads the call and its status again at processing time instead of trusting the throttled
        // state.
        ICall? call = await _callSelector.SelectedCallStream.Take(1);
        if (call is null)
        {
            _log.Warning("ChangeCallStatusAsync - no active halls {HeadsetHoldState}", holdState);
            return;
        }

        CallStatus status = (await call.GetCallStateStream().Take(1)).Status;
        // The when guard applies to both statuses in each case. For example, Active with Hold
        // calls Hold, and OnHoldAndHeld with Unhold calls Activate. Active with Unhold, or any
        // case with NoOngoingCalls, falls to default and does nothing.
        switch (status)
        {
        case CallStatus.Active or CallStatus.Held when holdState is HoldState.Hold:
            _log.Verbose("ChangeCallStatusAsync - hold (callStatus={CallStatus}, holdState={HeadsetHoldState})", status, holdState);
            call.Hold();
            break;
        case CallStatus.OnHold or CallStatus.OnHoldAndHeld when holdState is HoldState.Unhold:
            _log.Verbose("ChangeCallStatusAsync - activate (callStatus={CallStatus}, holdState={HeadsetHoldState})", status, holdState);
            call.Activate();
            break;
        default:
            _log.Verbose("ChangeCallStatusAsync - ignored (callStatus={CallStatus}, holdState={HeadsetHoldState})", status, holdState);
            break;
        }
    }

    private async Task ChangeHeadsetStatusAsync(bool onHold)
    {
        _log.Debug("ChangeHeadsetStatusAsync - onHold={OnHoldStatus}", onHold);
        try
        {
            // With zero ongoing headset calls there is nothing to hold or resume, so it returns
            // before reading the hold state.
            var ongoingCalls = await _mcc.OngoingCalls.Take(1);
            if (ongoingCalls == 0)
            {
                _log.Warning("ChangeHeadsetStatusAsync - No call to apply holdState status (onHold={HoldStatus})", onHold);
                return;
            }

            HoldState currentHoldState = await _mcc.HoldState.Take(1);
            // Hold is sent only from Unhold, and Resume only from Hold. Any other current state,
            // such as NoOngoingCalls, is logged and skipped, so no command is reissued.
            if (onHold && currentHoldState is HoldState.Unhold)
            {
                await _mcc.Hold();
            }
            else if (onHold)
            {
                _log.Debug("ChangeHeadsetStatusAsync - skipped putting on hold");
            }
            else if (currentHoldState is HoldState.Hold)
            {
                await _mcc.Resume();
            }
            else
            {
                _log.Debug("ChangeHeadsetStatusAsync - skipped retrieving");
            }
        }
        catch (global::Fenlario.NET.Sdk.ToolsAndHelpers.FenlarioException e)
        {
            // Only SDK exceptions are logged and swallowed here; any other exception is not caught
            // by this method.
            _log.Error(e, "Failed to set holdState status");
        }
    }

    public void Dispose()
    {
        _subscriptions.Dispose();
    }
}
