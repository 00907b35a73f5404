/*
 * Tracks which phone call is selected by folding two event kinds into one state: explicit requests
 * from Select or SelectNext, and call lists from the call manager. The selected call is published
 * as a replayed stream. Choosing a call first reads one state from every listed call, then holds
 * every other call and activates the chosen one. When the selected call leaves the list, selection
 * falls back to the previously selected call if it is still listed, otherwise to the first call.
 */
using _talraNo.Data.Util;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Serilog;
using System;
using System.Reactive.Subjects;
using System.Reactive.Linq;

namespace _talraNo.Data.Dialer;

public class CallSelectorImpl : ICallSelector
{
    private readonly ILogger _log;
    private readonly ICallManager _callManager;
    /// <summary>
    /// Carries requested call ids; an empty string means advance to the next call.
    /// </summary>
    private readonly Subject<string> _requestedActiveCallIdSubj = new();

    public CallSelectorImpl(
        ICallManager _callManager,
        ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Get<CallSelectorImpl>();
        this._callManager = _callManager;

        // start a hot observable, to receive updates even when there are no subscribers yet
        SelectedCallStream = CreateActiveCallStream().Replay(1).RefCount();
        // This constructor subscription keeps the RefCount above zero, so the pipeline stays
        // connected and Replay(1) always holds the latest selection for later subscribers.
        SelectedCallStream.Subscribe();
    }

    public IObservable<ICall?> SelectedCallStream { get; }

    public void Select(string callId)
    {
        _requestedActiveCallIdSubj.OnNext(callId);
    }

    public void SelectNext()
    {
        // The empty id is the sentinel that CreateActiveCallStream treats as advance to the next
        // call.
        _requestedActiveCallIdSubj.OnNext(string.Empty);
    }

    private IObservable<ICall?> CreateActiveCallStream()
    {
        IObservable<IEvent> userChoices = _requestedActiveCallIdSubj.Select((callId) => new IEvent.UserChoice(callId));
        IObservable<IEvent> callListUpdates = _callManager.CallsStream.Select(calls => new IEvent.CallListUpdate(calls));

        return
            userChoices
            .Merge(callListUpdates)
            .ScanConcat(State.Empty, (state, event_) =>
            {
                if (event_ is IEvent.UserChoice userChoice)
                {
                    // Requesting the call that is already selected produces no new state.
                    if (state.SelectedCall?.Id == userChoice.CallId)
                        return Observable.Empty<State>(); // this will cancel pending state-updating observables

                    string targetCallId;
                    if (userChoice.CallId.IsEmpty())
                    {
                        // Yields -1 when nothing is selected or the selected call is not in the
                        // list, and the request is then ignored.
                        int currentIdx = state.Calls.FindIndex(x => x.Id == state?.SelectedCall?.Id);
                        if (currentIdx == -1)
                            return Observable.Empty<State>();

                        // For example, with three calls and index 2 selected, (2 + 1) % 3 = 0, so
                        // selection wraps to the first call. Count is at least one here because an
                        // index was found.
                        int nextIdx = (currentIdx + 1) % state.Calls.Count;
                        targetCallId = state.Calls[nextIdx].Id;
                    }
                    else
                    {
                        targetCallId = userChoice.CallId;
                    }

                    // Chosen from the manager's current list: a call it has just handed out can be
                    // chosen before its list update reaches this state. An unknown id makes SelectCall
                    // return no element, so no new state is produced for this choice.
                    return _callManager.CallsStream.Take(1).SelectMany(calls => SelectCall(targetCallId, calls)
                        .Select(selectedCall => state with
                        {
                            SelectedCall = selectedCall,
                            PrevioslySelectedCallId = state.SelectedCall?.Id ?? string.Empty,
                            Calls = calls
                        }));
                }

                if (event_ is IEvent.CallListUpdate callListUpdate)
                {
                    // The first list after the empty seed selects its first call, or null if the
                    // list is empty.
                    if (state.SelectedCall == null)
                    {
                        return Observable.Return(
                            state with
                            {
                                SelectedCall = callListUpdate.Calls.FirstOrDefault(),
                                Calls = callListUpdate.Calls
                            });
                    }

                    // The selected call is still listed, so only the list is refreshed and the
                    // stored previous id is kept.
                    if (callListUpdate.Calls.Any(call => call.Id == state.SelectedCall.Id))
                    {
                        return Observable.Return(state with
                        {
                            Calls = callListUpdate.Calls
                        });
                    }

                    // The selected call is gone, so the previously selected call is tried before
                    // the first call.
                    ICall? previouslySeletectedCall = callListUpdate.Calls
                        .FirstOrDefault(call => call.Id == state.PrevioslySelectedCallId);

                    // The previous id is cleared, so this fallback is used only once.
                    return Observable.Return(new State(
                        previouslySeletectedCall ?? callListUpdate.Calls.FirstOrDefault(),
                        string.Empty,
                        callListUpdate.Calls));
                }

                // Only the two IEvent records exist, so any other event is treated as an error.
                throw new ArgumentException("unknown event");
            })
            .Select(state => state.SelectedCall)
            .DistinctUntilChanged(CallComparer.Instance)
            .Do((ICall? call) =>
            {
                // Runs only after CallComparer has dropped consecutive duplicates of the selected
                // call.
                _log.Debug("Selected call {CallId}", call?.Id);
            });
    }

    private IObservable<ICall?> SelectCall(string callId, ImmutableList<ICall> calls)
    {
        ICall? call = calls.FirstOrDefault(a => a.Id == callId);
        if (call == null)
        {
            // An unknown id yields an empty stream, so no state change follows.
            _log.Warning("Failed to activate call [{CallId}] - it does not exist", callId);
            return Observable.Empty<ICall>();
        }

        // Each call contributes its first state. Zip emits one combined list only after every call
        // has produced one.
        return
        calls
        .Select(c => c.GetCallStateStream().Select(state => (c, state)).Take(1))
        .Zip()
        .Select((IList<(ICall, CallState)> callsAndStates) =>
        {
            foreach ((ICall c, CallState state) in callsAndStates)
            {
                if (c.Id != callId)
                {
                    // Every call other than the target is put on hold, whatever its status.
                    c.Hold();
                }

                if (c.Id == callId)
                {
                    var s = state.Status;
                    // Calls that are still initializing or dialing are selected but not
                    // activated.
                    if (s != CallStatus.Initialization && s != CallStatus.Dialing)
                    {
                        c.Activate();
                    }
                }
            }
            // The chosen call is returned even when it was not activated, so the state still
            // records it as selected.
            return call;
        });
    }

    private interface IEvent
    {
        sealed public record UserChoice(string CallId) : IEvent;
        sealed public record CallListUpdate(ImmutableList<ICall> Calls) : IEvent;
    }

    /// <summary>
    /// PrevioslySelectedCallId is an empty string when there is no fallback.
    /// </summary>
    private record State(ICall? SelectedCall, string PrevioslySelectedCallId, ImmutableList<ICall> Calls)
    {
        /// <summary>
        /// Seed state for the fold: nothing selected, no previous id and an empty call list.
        /// </summary>
        public static readonly State Empty = new(null, string.Empty, ImmutableList<ICall>.Empty);
    }
}
