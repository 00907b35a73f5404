/*
 * Sends commands to the Plantronics call client while tracking the last known headset state of
 * each call in _allCalls, keyed by headset call id. The dictionary is fed both by the client's
 * on-call events and by the commands themselves, so a command whose target state is already
 * recorded is skipped rather than sent twice. Answer and resume first put every other in-progress
 * call on hold, keeping one active call on the headset. Each command asserts it runs on the main
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Util;
using Serilog;

namespace _talraNo.Headsets.Plantronics
{
    public sealed class PlantronicsCallStateManager : IPlantronicsCallControl, IDisposable
    {
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();
        private readonly ILogger _log;
        private readonly IPlantronicsCallClient _callClient;
        private readonly IAsserts _asserts;

        /// <summary>
        /// A missing key means the call is unknown here; resume and terminate refuse unknown ids
        /// and only log an error.
        /// </summary>
        private readonly Dictionary<int, Interop.Plantronics.CallState> _allCalls = new Dictionary<int, Interop.Plantronics.CallState>();

        public PlantronicsCallStateManager(IPlantronicsCallClient callClient, ILoggerFactory loggerFactory, IAsserts asserts)
        {
            _callClient = callClient;
            _asserts = asserts;
            _log = loggerFactory.Get<PlantronicsCallStateManager>();

            _callClient.CallEventStream
                .Where(x => PlantronicsCallEvent.IsOnCallState(x.State))
                .Subscribe(callEvent =>
                {
                    // Ended or idle for a known call drops its entry; every other event that
                    // passes the filter becomes that call's latest state.
                    if (callEvent.State is Interop.Plantronics.CallState.CallState_CallEnded or Interop.Plantronics.CallState.CallState_CallIdle
                        && _allCalls.ContainsKey(callEvent.Id))
                    {
                        _allCalls.Remove(callEvent.Id);
                    }
                    else
                    {
                        _allCalls.AddOrReplace(callEvent.Id, callEvent.State);
                    }
                }, error =>
                {
                    _log.Error(error, "plantronics call state manager event handler failed");
                })
                .DisposeWith(_subscriptions);
        }

        public void DoIncomingCall(int callId, string contactName, string number)
        {
            _asserts.AssertMainThread();

            if (_allCalls.TryGetValue(callId, out var state)
                && state == Interop.Plantronics.CallState.CallState_CallRinging)
            {
                _log.Debug("Call is already ringing, skip command DoIncomingCall CallId={CallId}, Name={ContactName}, Number={Number}", callId, contactName, number);
            }
            else
            {
                _callClient.DoIncomingCall(callId, contactName, number);
            }
        }

        /// <summary>
        /// Outgoing calls are sent without a check and are not recorded here; their state arrives
        /// through the client's events.
        /// </summary>
        public void DoOutgoingCall(int callId, string contactName, string number)
        {
            _asserts.AssertMainThread();

            _callClient.DoOutgoingCall(callId, contactName, number);
        }

        public void DoAnswerCall(int callId)
        {
            _asserts.AssertMainThread();

            if (_allCalls.TryGetValue(callId, out var state)
                && state == Interop.Plantronics.CallState.CallState_CallInProgress)
            {
                _log.Debug("Call is already in progress, skip command DoAnswerCall CallId={CallId}", callId);
            }
            else
            {
                // The state is recorded as in progress right after the command, without waiting
                // for the headset event, so a second answer for the same id is skipped.
                PutOnHoldAllCalls(callId);
                _callClient.DoAnswerCall(callId);

                _allCalls.AddOrReplace(callId, Interop.Plantronics.CallState.CallState_CallInProgress);
            }
        }

        public void DoHoldCall(int callId)
        {
            _asserts.AssertMainThread();

            if (_allCalls.TryGetValue(callId, out var state)
                && state == Interop.Plantronics.CallState.CallState_HoldCall)
            {
                _log.Debug("Call is already on hold, skip command DoHoldCall CallId={CallId}", callId);
            }
            else
            {
                _callClient.DoHoldCall(callId);
                _allCalls.AddOrReplace(callId, Interop.Plantronics.CallState.CallState_HoldCall);
            }
        }

        /// <summary>
        /// With call 1 in progress and call 2 on hold, DoResumeCall(2) sends hold for 1 and marks
        /// it on hold, then resumes 2 and marks it in progress.
        /// </summary>
        public void DoResumeCall(int callId)
        {
            _asserts.AssertMainThread();

            if (_allCalls.TryGetValue(callId, out var state))
            {
                PutOnHoldAllCalls(callId);
                _callClient.DoResumeCall(callId);

                _allCalls.AddOrReplace(callId, Interop.Plantronics.CallState.CallState_CallInProgress);
            }
            else
            {
                _log.Error("Call not found in plantronics CallId={CallId}", callId);
            }
        }

        public void DoTerminateCall(int callId)
        {
            _asserts.AssertMainThread();

            // Termination leaves _allCalls unchanged; the entry is removed when the headset
            // reports CallEnded or CallIdle.
            if (_allCalls.TryGetValue(callId, out var state))
            {
                _callClient.DoTerminateCall(callId);
            }
            else
            {
                _log.Error("Call not found in the state manager, termination canceled");
            }
        }

        private void PutOnHoldAllCalls(int except)
        {
            // ToArray takes a snapshot before the loop because DoHoldCall writes to _allCalls
            // while the ids are visited.
            var callsToPutOnHold = _allCalls.Where(x => x.Key != except)
                .Where(x => x.Value == Interop.Plantronics.CallState.CallState_CallInProgress)
                .Select(x => x.Key)
                .ToArray();

            foreach (var id in callsToPutOnHold)
            {
                _log.Debug("Fix order, set call to hold, CallId={CallId}", id);
                DoHoldCall(id);
            }
        }

        public void Dispose()
        {
            _subscriptions.Dispose();
        }
    }
}
