/*
 * Keeps the headset mute and the selected call's mute in step, in both directions. Headset mute
 * changes from IMultiCallControl are handled one at a time on the main scheduler. Each one is
 * compared with the selected call's current state and may toggle the call. In the other direction,
 * the selected call's mute state is pushed to the headset. It is sent again whenever the headset
 * goes from off hold to hold, and false is sent when no call is selected. Both subscriptions are
 * owned by _subscriptions, and Dispose ends them.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using Fenlario.NET.Sdk.ToolsAndHelpers;
using Serilog;
using System.Threading.Tasks;
using _talraNo.Telephony.Core;
using Fenlario.NET.Sdk.Modules.EasyCallControl.Types;

namespace _talraNo.Headsets.Fenlario;

public sealed class MuteController : IDisposable
{
    private readonly IMultiCallControl _mcc;
    private readonly ICallSelector _callSelector;
    private readonly ILogger _log;
    private readonly CompositeDisposable _subscriptions = new();

    public MuteController(IMultiCallControl mcc, ICallSelector callSelector, ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory)
    {
        _mcc = mcc;
        _callSelector = callSelector;
        _log = loggerFactory.Get<MuteController>();
        // ConcatMap waits for each async handler to finish before it starts the next mute event,
        // so handlers never overlap.
        mcc.MuteState
           .ObserveOn(schedulerProvider.Main)
           .ConcatMap(muteState => OnHeadsetMuteStatusChangeAsync(muteState).ToObservable())
           .Subscribe()
           .DisposeWith(_subscriptions);

        // SwitchMap drops the previous call's streams when the selection changes. A null call maps
        // to false, so the headset is unmuted.
        callSelector.SelectedCallStream
                    .SwitchMap(call =>
                    {
                        if (call == null) return Observable.Return(false);

                        var muteState = call.GetCallStateStream()
                                            .Select(state => state.IsMuted)
                                            .DistinctUntilChanged();
                        // Only an OffHold to Hold pair passes this filter. Hold to OffHold, or a
                        // repeat of the same state, is dropped.
                        var muteControlState = mcc.HoldState
                            .PrevAndCurrent()
                            .Where(x => x.Item1 == HoldState.OffHold && x.Item2 == HoldState.Hold);
                        // Emits the call's mute state at once; each mute change or hold
                        // transition re-sends the latest value.
                        return muteState.CombineLatest(muteControlState.SelectUnit().StartWith(Unit.Default), (mute, _) => mute);
                    })
                    .ConcatMap(isMuted => SetMuteStatusAsync(isMuted).ToObservable())
                    .Subscribe()
                    .DisposeWith(_subscriptions);
    }

    private async Task OnHeadsetMuteStatusChangeAsync(MuteState muteState)
    {
        // Each stream gives one value and is then released, so the handler works on a snapshot.
        var call = await _callSelector.SelectedCallStream.Take(1);
        if (call == null)
        {
            _log.Debug("OnHeadsetMuteStatusChangeAsync - no call, muteState={MuteState}", muteState);
            return;
        }

        var callState = await call.GetCallStateStream().Take(1);
        // The call is toggled only when it already matches the headset. For example, a muted call
        // with a Muted headset is toggled, while a muted call with an Unmuted headset is ignored.
        if (callState.IsMuted && muteState == MuteState.Muted || // both muted
            !callState.IsMuted && muteState == MuteState.Unmuted) // both unmuted
        {
            _log.Debug("OnHeadsetMuteStatusChangeAsync - toggled, callMuted={CallMuteState}, headsetMuted={HeadSetMute}", callState.IsMuted, muteState);
            call.ToggleMute();
        }
        else
        {
            _log.Debug("OnHeadsetMuteStatusChangeAsync - ignored, callMuted={CallMuteState}, headsetMuted={HeadSetMute}", callState.IsMuted, muteState);
        }
    }

    private async Task SetMuteStatusAsync(bool isMuted)
    {
        try
        {
            // With zero ongoing calls, neither Mute nor Unmute is sent.
            var count = await _mcc.OngoingCalls.Take(1);
            if (count == 0)
            {
                _log.Warning("SetMuteStatusAsync - No call to apply mute status (isMuted={MuteState})", isMuted);
                return;
            }

            if (isMuted)
            {
                await _mcc.Mute();
            }
            else
            {
                await _mcc.Unmute();
            }
        }
        catch (FenlarioException ex)
        {
            _log.Error(ex, "SetMuteStatusAsync - Failed to set mute state");
        }
    }

    public void Dispose()
    {
        _subscriptions.Dispose();
    }
}
