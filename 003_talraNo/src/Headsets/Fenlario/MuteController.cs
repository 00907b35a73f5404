/*
 * Keeps the headset's mute state and the selected call's mute state in step, in both directions.
 * Headset mute changes are moved to the main scheduler and handled one at a time: the selected
 * call is toggled only when its own mute state disagrees. In the other direction, a newly selected
 * call, a change in its mute state, or a headset move from held to resumed sends that call's mute
 * state to the headset through SetMuteStatusAsync. Both subscriptions are held in one
 * CompositeDisposable, which Dispose releases.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using Fenlario.NET.Sdk.ToolsAndHelpers;
using Fenlario.NET.Sdk.Modules.EasyCallControl.Types;
using Serilog;
using _talraNo.Telephony.Core;

namespace _talraNo.Headsets.Fenlario
{
    public sealed class MuteController : IDisposable
    {
        private readonly IMultiCallControl _mcc;
        private readonly ICallSelector _callSelector;
        private readonly Serilog.ILogger _log;
        private readonly CompositeDisposable _subscriptions = new();

        public MuteController(IMultiCallControl mcc, ICallSelector callSelector, ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory, IAsserts asserts)
        {
            _mcc = mcc;
            _callSelector = callSelector;
            _log = loggerFactory.Get<MuteController>();

            // Reacting on headset mute/unmute
            mcc.MuteState
                .ObserveOn(schedulerProvider.Main)
                .ConcatMap(muteState => OnHeadsetMuteStatusChangeAsync(muteState).ToObservable())
                .Subscribe(asserts, "Fenlario mute state processing")
                .DisposeWith(_subscriptions);

            // Making sure mute state is correct when new call is selected
            _callSelector.SelectedCallStream
                .SwitchMap(call =>
                {
                    // With no selected call the stream sends false, which asks for unmute;
                    // SetMuteStatusAsync still skips it when no call is ongoing.
                    if (call == null)
                        return Observable.Return(false);
                    var isMute = call.GetCallStateStream().Select(state => state.IsMuted).DistinctUntilChanged();
                    // Pairs each hold state with the one before it and keeps only the pairs that
                    // go from HELD to RESUMED, so the mute state is sent again after a resume.
                    var holding = mcc.HoldState
                                     .PrevAndCurrent()
                                     .Where(x => x.Item1 == HoldState.HELD && x.Item2 == HoldState.RESUMED);
                    // Sends the call's mute state at once, then again on each mute change or
                    // hold-to-resume transition.
                    return isMute.CombineLatest(holding.SelectUnit().StartWith(Unit.Default), (mute, _) => mute);
                })
                .ConcatMap(isMuted => SetMuteStatusAsync(isMuted).ToObservable())
                .Subscribe(asserts, "Fenlario selected call mute processing")
                .DisposeWith(_subscriptions);
        }

        /// <summary>
        /// Ends both subscriptions; the injected call control and call selector are not disposed
        /// here.
        /// </summary>
        public void Dispose() => _subscriptions.Dispose();

        /// <summary>
        /// Sends a mute or unmute command to the headset, but only when it reports at least one
        /// ongoing call.
        /// </summary>
        private async Task SetMuteStatusAsync(bool isMuted)
        {
            try
            {
                _log.Debug("SetMuteStatusAsync - try setting isMuted={FenlarioIsMuted}", isMuted);
                // Takes the first OngoingCalls value; casting to int? lets FirstOrDefaultAsync
                // return null when the stream completes empty instead of a real zero.
                var callsNumber = await _mcc.OngoingCalls.Select(callsNumber => (int?) callsNumber).FirstOrDefaultAsync();
                if (callsNumber == null)
                    _log.Warning("SetMuteStatusAsync - no callsNumber value");
                // A missing value counts as zero, so null and 0 both log a warning and return
                // without sending a command.
                if (callsNumber.GetValueOrDefault() == 0)
                {
                    _log.Warning("SetMuteStatusAsync - No call to apply mute status (isMuted={MuteState})", isMuted);
                    return;
                }
                if (isMuted)
                    await _mcc.Mute();
                else
                    await _mcc.Unmute();
            }
            catch (FenlarioException e)
            {
                // Only FenlarioException is logged and swallowed; any other exception faults the
                // returned task.
                _log.Error(e, "SetMuteStatusAsync - Failed to set mute state");
            }
        }

        private async Task OnHeadsetMuteStatusChangeAsync(MuteState muteState)
        {
            // Awaiting Take(1) reads the currently selected call, or null when none is selected.
            var call = await _callSelector.SelectedCallStream.Take(1);
            if (call == null)
            {
                _log.Debug("OnHeadsetMuteStatusChangeAsync - no call, muteState={MuteState}", muteState);
                return;
            }
            var callState = await call.GetCallStateStream().Take(1);
            // The call is toggled only when it disagrees with the headset, for example a muted
            // call with headset NotMuted. A headset state that already matches the call is
            // ignored, which keeps the two sides from toggling each other back and forth.
            if ((callState.IsMuted && muteState == MuteState.NotMuted) || (!callState.IsMuted && muteState == MuteState.Muted))
            {
                _log.Debug("OnHeadsetMuteStatusChangeAsync - toggled, callMuted={CallMuteState}, headsetMuted={HeadSetMute}", callState.IsMuted, muteState);
                call.ToggleMute();
            }
            else
            {
                _log.Debug("OnHeadsetMuteStatusChangeAsync - ignored, callMuted={CallMuteState}, headsetMuted={HeadSetMute}", callState.IsMuted, muteState);
            }
        }
    }
}
