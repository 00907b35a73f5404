/*
 * Bridges one soft-phone call and its Plantronics headset counterpart in both directions.
 * Soft-phone state changes become headset commands through IPlantronicsCallControl, handled in
 * order on the main scheduler. Headset events that carry this object's _id become answer,
 * disconnect, hold, resume and mute actions on the call and dialer model. Both sides' state
 * streams are shared with Replay(1).RefCount so each subscriber sees the latest value. All
 * subscriptions live in _subscriptions until Dispose, and pipeline failures are wrapped with a
 * message and passed to the error handler.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data;
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using Serilog;

namespace _talraNo.Headsets.Plantronics
{
    public sealed class PlantronicsCall : IDisposable
    {
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();
        private readonly ILogger _log;
        private readonly InstanceCounter<PlantronicsCall> _instanceCounter = new InstanceCounter<PlantronicsCall>();
        /// <summary>
        /// Per-instance id sent with every headset command; only headset events carrying this same
        /// id reach this call.
        /// </summary>
        private readonly int _id = IdGenerator.GetNextId<PlantronicsCall>();
        private readonly IPlantronicsHeadset _device;
        private readonly IDialerModel _dialerModel;
        private readonly IPlantronicsCallControl _callControl;
        private readonly ISchedulerProvider _schedulerProvider;

        private readonly ICall _call;
        /// <summary>
        /// Latest soft-phone state, shared by three pipelines below; Replay(1) lets a later
        /// subscriber such as WithLatestFrom get the current value at once.
        /// </summary>
        private readonly IObservable<CallState> _lastSoftPhoneCallStateStream;
        private readonly IObservable<Interop.Plantronics.CallState> _lastPlantronicsStateStream;
        /// <summary>
        /// Only the on-call states from PlantronicsCallEvent.IsOnCallState, read later by the
        /// Active case of ProcessCallStateChange.
        /// </summary>
        private readonly IObservable<Interop.Plantronics.CallState> _lastPlantronicsCallStateStream;

        public string CallId => _call.Id;

        public PlantronicsCall(IDialerModel dialerModel
            , ILoggerFactory loggerFactory
            , ICall call
            , IPlantronicsHeadset device
            , ISchedulerProvider schedulerProvider
            , IPlantronicsCallControl callControl
            , Action<Exception> errorHandler
            , IObservable<PlantronicsCallEvent> callEventStream)
        {
            _instanceCounter.DisposeWith(_subscriptions);

            _callControl = callControl;
            _device = device;
            _dialerModel = dialerModel;
            _schedulerProvider = schedulerProvider;
            _call = call;
            _log = loggerFactory.Get<PlantronicsCall>();

            _lastSoftPhoneCallStateStream = call
                .GetCallStateStream()
                .Replay(1)
                .RefCount();

            _lastPlantronicsStateStream = callEventStream
                .Where(callEvent => callEvent.Id == _id)
                .Select(callEvent => callEvent.State)
                .Replay(1)
                .RefCount();

            _lastPlantronicsCallStateStream = _lastPlantronicsStateStream
                .Where(PlantronicsCallEvent.IsOnCallState)
                .Replay(1)
                .RefCount();

            // Empty subscription that keeps this shared stream connected from construction, so its
            // replay buffer already holds the last headset on-call state when the Active case
            // subscribes; otherwise RefCount would have nothing to replay.
            _lastPlantronicsCallStateStream
                .OnErrorComplete(e => errorHandler(new Exception("Process state from Plantronics failed", e)))
                .Subscribe()
                .DisposeWith(_subscriptions);

            // ConcatMap handles one state at a time: a Dialing or Ringing state waits for the
            // resolved call info before the next state runs, so headset commands keep the
            // soft-phone order.
            _lastSoftPhoneCallStateStream
                .ObserveOn(schedulerProvider.Main)
                .ConcatMap(state => ProcessCallStateChange(call, state))
                .OnErrorComplete(e => errorHandler(new Exception("Process call state from SF to Plantronics failed", e)))
                .Subscribe()
                .DisposeWith(_subscriptions);

            // Mute is pushed only while the call is Active, and DistinctUntilChanged sends a
            // command only when the flag flips, not on every state update.
            _lastSoftPhoneCallStateStream
                .Where(state => state.Status == CallStatus.Active)
                .Select(state => state.IsMuted)
                .DistinctUntilChanged()
                .OnErrorComplete(e => errorHandler(new Exception("mute state stream from SF failed", e)))
                .ObserveOn(schedulerProvider.Main)
                .Subscribe(mute =>
                {
                    try
                    {
                        device.DoMuteCall(mute);
                    }
                    catch (Exception e)
                    {
                        errorHandler(new Exception("Process mute state from SF to Plantronics failed", e));
                    }
                })
                .DisposeWith(_subscriptions);

            // Pairs each headset event with the current soft-phone state; headset events that
            // arrive before the soft-phone stream has emitted are dropped.
            _lastPlantronicsStateStream
                .WithLatestFrom(_lastSoftPhoneCallStateStream)
                .OnErrorComplete(e => errorHandler(new Exception("Call & mute state stream from Plantronics failed", e)))
                .ObserveOn(schedulerProvider.Main)
                .Subscribe(state =>
                {
                    try
                    {
                        ProcessPlantronicsCallStateChange(state.Item1, state.Item2.IsMuted, state.Item2.Status);
                    }
                    catch (Exception e)
                    {
                        errorHandler(new Exception("Process call & mute state from Plantronics to SF failed", e));
                    }
                })
                .DisposeWith(_subscriptions);
        }

        /// <summary>
        /// Applies one headset state to the soft-phone call; unlisted states such as CallRinging or
        /// CallInProgress are only logged.
        /// </summary>
        private void ProcessPlantronicsCallStateChange(Interop.Plantronics.CallState pCallState, bool isMuted, CallStatus status)
        {
            _log.Debug("React on plantronics call state changed, CallId={Id} PCallState={PCallState}, CallState={CallState}, IsMuted={IsMuted}",
                    _id,
                    pCallState,
                    status,
                    isMuted);

            switch (pCallState)
            {
                case Interop.Plantronics.CallState.CallState_AcceptCall:
                    _dialerModel.AnswerCall(_call.Id);
                    break;

                // Each headset end, idle or reject state disconnects the call, tagged as coming
                // from the headset.
                case Interop.Plantronics.CallState.CallState_TerminateCall:
                case Interop.Plantronics.CallState.CallState_CallEnded:
                case Interop.Plantronics.CallState.CallState_CallIdle:
                case Interop.Plantronics.CallState.CallState_RejectCall:
                    _call.Disconnect(CommandSource.Headset);
                    break;

                case Interop.Plantronics.CallState.CallState_HoldCall:
                    _call.Hold();
                    break;

                case Interop.Plantronics.CallState.CallState_Resumecall:
                    _dialerModel.SelectCall(_call.Id);
                    _call.Activate();
                    break;

                // Toggles only when the soft-phone flag differs from the request: MuteOFF while
                // isMuted is true toggles once to unmuted, and MuteOFF while already unmuted does
                // nothing, so the two sides do not keep flipping each other.
                case Interop.Plantronics.CallState.CallState_MuteOFF:
                    if (isMuted)
                    {
                        _call.ToggleMute();
                    };
                    break;
                case Interop.Plantronics.CallState.CallState_MuteON:
                    if (!isMuted)
                    {
                        _call.ToggleMute();
                    };
                    break;
            }
        }

        /// <summary>
        /// Returns an observable that completes once the headset command is sent, which ConcatMap
        /// waits on. Cases without async data send their command at once and fall through to the
        /// single Unit at the end; unlisted statuses send nothing.
        /// </summary>
        private IObservable<Unit> ProcessCallStateChange(ICall call, CallState state)
        {
            _log.Debug("React on BRIVOLIA SP call state changed, CallId={Id}, CallState={CallState}", _id, state.Status);
            switch (state.Status)
            {
                case CallStatus.Dialing:
                    return call.GetResolvedCallInfoStream().Take(1)
                        .ObserveOn(_schedulerProvider.Main)
                        .Do(resolvedInfo =>
                        {
                            _callControl.DoOutgoingCall(_id, resolvedInfo.DisplayName, resolvedInfo.Number);
                        })
                        .SelectUnit();

                case CallStatus.Ringing:
                    return call.GetResolvedCallInfoStream().Take(1)
                        .ObserveOn(_schedulerProvider.Main)
                        .Do(resolvedInfo =>
                        {
                            _callControl.DoIncomingCall(_id, resolvedInfo.DisplayName, resolvedInfo.Number);
                        })
                        .SelectUnit();

                case CallStatus.Disconnected:
                    _callControl.DoTerminateCall(_id);
                    break;

                // Waits until both the resolved call info and a headset on-call state exist. An
                // incoming call whose headset state was last CallRinging sends DoAnswerCall; an
                // outgoing call, or one coming back from hold, sends DoResumeCall.
                case CallStatus.Active:
                    return call.GetResolvedCallInfoStream()
                        .CombineLatest(_lastPlantronicsCallStateStream, (resolvedCall, pState) => (resolvedCall.Direction == Direction.Incoming, pState))
                        .ObserveOn(_schedulerProvider.Main)
                        .Take(1)
                        .Do(a =>
                        {
                            if (a is { Item1: true, Item2: Interop.Plantronics.CallState.CallState_CallRinging })
                            {
                                _callControl.DoAnswerCall(_id);
                            }
                            else
                            {
                                _callControl.DoResumeCall(_id);
                            }
                        })
                        .SelectUnit();
            
                case CallStatus.OnHold:
                    _callControl.DoHoldCall(_id);
                    break;

                case CallStatus.OnHoldAndHeld:
                    _callControl.DoHoldCall(_id);
                    break;
            }

            return Observable.Return(Unit.Default);
        }

        public void Dispose()
        {
            _subscriptions.Dispose();
        }
    }
}
