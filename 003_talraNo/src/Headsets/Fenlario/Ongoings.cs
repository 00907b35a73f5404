using System.Collections.Generic;
using System.Threading.Tasks;
using _talraNo.Data.Dialer;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using Fenlario.NET.Sdk.Modules.EasyCallControl.Types;
using Fenlario.NET.Sdk.ToolsAndHelpers;
using Serilog;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace _talraNo.Headsets.Fenlario;

/// <summary>
///     Stores all Fenlario calls in the order they were added.
///     The headset doesn't send the callID to us, so we need to do the accounting ourselves.
/// </summary>
internal sealed class Ongoings : IIncomingEvents, IDisposable
{
    private readonly Serilog.ILogger _log;
    private readonly IMultiCallControl _mcc;
    private readonly ICallManager _callManager;
    private readonly ICallSelector _callSelector;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IProfileSettingsService _profileSettingsService;
    private readonly IAsserts _asserts;

    private readonly List<string> _calls = new();
    private readonly CompositeDisposable _subscriptions = new();
    private int _expectedDropsNumber;

    public Ongoings(IMultiCallControl mcc, List<string> ongoingCallIds, ICallManager callManager,
    ICallSelector callSelector, ILoggerFactory loggerFactory, IProfileRegistry profileRegistry, IProfileSettingsService profileSettingsService,
    ISchedulerProvider schedulerProvider, IAsserts asserts)
    {
        _log = loggerFactory.Get<Ongoings>();
        _mcc = mcc;
        _callManager = callManager;
        _callSelector = callSelector;
        _profileRegistry = profileRegistry;
        _profileSettingsService = profileSettingsService;
        _asserts = asserts;

        // Calls already in progress when this object is made are seeded so later drops of them are
        // matched.
        _calls.AddRange(ongoingCallIds);

        new MuteController(mcc, callSelector, schedulerProvider, loggerFactory, asserts)
        .DisposeWith(_subscriptions);

        new HoldController(mcc, callSelector, schedulerProvider, loggerFactory, asserts)
        .DisposeWith(_subscriptions);

        _mcc.OngoingCalls
        .DistinctUntilChanged()
        .Do(callsNumber => _log.Debug("Fenlario calls number {FenlarioCallsNumber}", callsNumber))
        .PrevAndCurrent() // OngoingCalls keeps emitting after BUSY + REJECT
        .ObserveOn(schedulerProvider.Main)
        .ConcatMap(x =>
        {
            // PrevAndCurrent pairs the previous and current headset call counts, so diff is how
            // many calls the headset dropped since the last change. Example: 2 then 1 gives diff
            // 1; 1 then 2 gives -1 and is ignored.
            var diff = x.Item1 - x.Item2;
            var task = diff > 0
                ? OnDroppedReportFromHeadsetAsync(diff)
                : x is { Item1: 0, Item2: 1 }
                    ? OnRedialByHeadsetAsync()
                    : Task.CompletedTask;
            return task.ToObservable();
        })
        .Subscribe()
        .DisposeWith(_subscriptions);

        // info
        mcc.MuteState.CombineLatest(mcc.HoldState, mcc.RingState, mcc.OngoingCalls,
            (mute, onHold, ring, ongoing) =>
            {
                _log.Debug("state - mute={FenlarioMute}, onHold={FenlarioHold}, ring={FenlarioRing}, ongoing={FenlarioOngoingCalls}",
                    mute, onHold, ring, ongoing);
                return Unit.Default;
            })
            .Subscribe()
            .DisposeWith(_subscriptions);

        // notification
        mcc.SwapRequest
        .ObserveOn(schedulerProvider.Main)
        .Subscribe(_ => callSelector.SelectNext())
        .DisposeWith(_subscriptions);

        // watch incoming calls
        _mcc.RingState.ConcatMap(isRinging =>
        {
            // Only the transition to not ringing replays postponed ends; errors are logged and
            // swallowed so the RingState subscription stays alive.
            if (!isRinging)
            {
                return RunPostponedTasksAsync().ToObservable()
                .OnErrorComplete(e => {
                    _log.Error(e, "Failed to run postponed work");
                });
            }

            return Observable.Empty<Unit>();
        })
        .Subscribe()
        .DisposeWith(_subscriptions);
    }

    private async Task OnRedialByHeadsetAsync()
    {
        // Any existing softphone call means the 0 to 1 change was not a headset redial, so nothing
        // is dialled.
        var ringing = await _callManager.CallsStream.Take(1);
        if (ringing.IsNotEmpty())
        {
            _log.Debug("OnRedialByHeadsetAsync - ignored as there are calls");

            // this can happen if someone from the chat dials, and then the call is accepted
            // by the middleware
            return;
        }

        var profile = await _profileRegistry.GetActiveProfileStream().Take(1);
        if (profile == null)
        {
            _log.Debug("OnRedialByHeadsetAsync - cancelled, no profile");
            // Every failed redial ends the headset's call so its count returns to 0 and matches
            // the softphone.
            await OnRedialFailedAsync();
            return;
        }

        var lastRedial = await _profileSettingsService.Load(profile.Guid, ProfileSettingsRegistry.LastDialedNumber).Take(1);
        if (lastRedial.IsEmpty())
        {
            _log.Debug("OnRedialByHeadsetAsync - cancelled, no saved number");
            await OnRedialFailedAsync();
            return;
        }

        try
        {
            var call = await _callManager.MakeCall(new CallInitData(lastRedial, string.Empty, null));
            // AddOutgoingCallAsync may already have recorded this id when the call was created, so
            // it is only added once.
            if (!_calls.Contains(call.Id))
            {
                _calls.Add(call.Id);
                _log.Debug("OnRedialByHeadsetAsync - success!");
            }
            else
            {
                // this shouldn't have happened as this case is handled by AddOutgoingCallAsync
                _asserts.NeverHappens("OnRedialByHeadsetAsync - Call was added using watcher");
            }
        }
        catch (Exception e)
        {
            _log.Error(e, "OnRedialByHeadsetAsync - failed to create a call");
            await OnRedialFailedAsync();
        }
    }

    private async Task OnRedialFailedAsync()
    {
        // let Fenlario know we didn't redial
        await EndFenlarioCallAsync();
    }

    /// <summary>
    /// Called by <see cref="CallInterceptor"/>
    /// </summary>
    public async Task AddOutgoingCallAsync(string callId)
    {
        // A call the headset redialled is already tracked and the headset already knows it, so
        // StartCall would add a second headset call.
        if (_calls.Contains(callId))
        {
            _log.Debug("AddOutgoingCallAsync - ignore, call was added by headset");
            return;
        }

        _log.Debug("AddOutgoingCallAsync");
        // The id is recorded before StartCall so the headset's count rise is not read as a redial;
        // it is removed again if StartCall throws.
        _calls.Add(callId);

        try
        {
            await _mcc.StartCall();
        }
        catch (FenlarioException e)
        {
            _calls.Remove(callId);
            _log.Error(e, "AddOutgoingCallAsync - failed to StartCall");
        }
    }

    /// <summary>
    /// Called by <see cref="CallInterceptor"/>
    /// </summary>
    public async Task DropOngoingCallAsync(string callId, CommandSource disconnectSource)
    {
        // Remove returns false for an id never tracked or already dropped, which keeps a second
        // drop of the same call from ending another headset call.
        if (!_calls.Remove(callId))
        {
            // if there are 2 headsets, it's possible that the call was ended by the second one
            _log.Debug("DropOngoingCallAsync - ignore, the call had been dropped earlier, disconnectSource={DisconnectSource} callId={CallId}",
                disconnectSource, callId);
            return;
        }

        _log.Debug("DropOngoingCallAsync - source={DisconnectSource}, expectedDropsNumber={ExpectedDropsNumber}",
            disconnectSource, _expectedDropsNumber);

        // Note that the SDK's ringing == false situation happens in between 2 calls, so usually
        // this method will be executed before this event comes in, but it still can happen (or
        // at least we did spot it happen once), so we implement a postponed mechanics

        // -> let Fenlario know if the softphone was the one that ended the call
        //    (this prevents redialing on re-establishing previous call after hold)
        // THIS ISN'T THE REDIAL CASE: when the muted call is ended from the softphone, the Fenlario, on headset key press
        // sends up 1 call and then removes it (but this event isn't emitted so no situation of numberOfDropped issue here)
        // test steps: 1) mute the call, accept SWAP request 2) remove the call from the headset while it's on hold
        // What happens is that the call is taken out of onHold - but, it's * not selected * as soon as this happens,
        // and on hold banner and timer appear in the softhone window, we then select the call, this is causing
        // the conversation to be transferred from headpack to the laptop speaker (and mic if it's PC Fenlario)
        if (disconnectSource == CommandSource.Softphone)
        {
            // Counted before EndFenlarioCallAsync so that the count change the headset reports back
            // is recognised as our own and does not disconnect the selected call.
            _expectedDropsNumber++;
        }

        await EndFenlarioCallAsync();
    }

    /// <summary>
    /// Can be fired in both scenarios:
    /// - in case accepted by MW
    /// - when redialing the call from the Fenlario
    /// </summary>
    private async Task OnDroppedReportFromHeadsetAsync(int numberOfDropped)
    {
        _log.Debug("OnDroppedReportFromHeadsetAsync dropped={NumberOfDropped}, expected={ExpectedDropsNumber}",
            numberOfDropped, _expectedDropsNumber);

        // if a call is dismissed from the softphone, we're getting 1) that 2) up * each time each call on Fenlario * (and redial reporting 0 then 1)
        if (_expectedDropsNumber > 0)
        {
            // Drops the headset reports after the softphone ended a call are echoes of that, not
            // user actions, so they only pay off the counter. A report of several drops can take
            // the counter below zero.
            _expectedDropsNumber -= numberOfDropped;
            return;
        }

        // With nothing expected, the headset itself hung up; its calls carry no id, so the
        // selected call is taken as the one it meant.
        var selected = await _callSelector.SelectedCallStream.Take(1);
        if (selected != null)
        {
            _calls.Remove(selected.Id);
            // can happen only when a render device was used to accept a call
            selected.Disconnect(CommandSource.Headset);
        }
    }

    async Task IIncomingEvents.OnCallAcceptedAsync(string callId)
    {
        _log.Debug("OnCallAcceptedAsync, {CallId}", callId);

        var list = await _callManager.CallsStream.Take(1);
        var call = list.FirstOrDefault(call => call.Id == callId);

        if (call == null)
        {
            _log.Warning("OnCallAcceptedAsync - call not found, {CallId}", callId);
            // weird path, let's free the headset and move on
            await _mcc.EndCall();
            return;
        }

        _calls.Add(callId);
        var selectedCall = await _callSelector.SelectedCallStream.Take(1);
        // An already selected call is not selected again; it is activated only while still
        // ringing, so a call already answered is left alone.
        if (selectedCall?.Id == callId)
        {
            var state = await call.GetCallStateStream().Take(1);
            var shouldActivate = state.Status is CallStatus.Ringing;
            _log.Debug("OnCallAcceptedAsync - call is already selected, shouldActivate={ShouldActivate}, {CallId}",
                shouldActivate, callId);
            if (state.Status is CallStatus.Ringing)
            {
                call.Activate();
            }
        }
        else
        {
            _log.Debug("OnCallAcceptedAsync - select call, {CallId}", callId);
            // Selecting the call is what brings it up on the softphone.
            _callSelector.Select(callId);
        }
    }

    Task IIncomingEvents.OnCallRejectedAsync(string callId)
    {
        return _callManager.CallsStream.Take(1)
            .Do(calls =>
            {
                var call = calls.FirstOrDefault(call => call.Id == callId);
                if (call == null)
                {
                    _log.Debug("OnCallRejectedAsync - call not found, {CallId}", callId);
                    return;
                }

                _log.Debug("OnCallRejectedAsync - disconnect by softphone, {CallId}", callId);
                // Disconnecting with the Softphone source is what DropOngoingCallAsync uses to
                // expect the headset's follow-up drop report.
                call.Disconnect(CommandSource.Softphone);
            })
            .ToTask();
    }

    private async Task EndFenlarioCallAsync()
    {
        // Ending a headset call while it rings would touch the ringing call, so the end is counted
        // and replayed once ringing stops.
        var on = await _mcc.RingState.Take(1);
        if (on)
        {
            _postponedEndCalls++;
            _log.Debug("EndFenlarioCallAsync - postponed [{PostponedNumber}]! ", _postponedEndCalls);
        }
        else
        {
            _log.Debug("EndFenlarioCallAsync - end call");
            await _mcc.EndCall();
        }
    }

    private int _postponedEndCalls;
    private async Task RunPostponedTasksAsync()
    {
        // The counter is cleared before the awaits so ends postponed while these run are kept for
        // the next stop of ringing.
        var value = _postponedEndCalls;
        _postponedEndCalls = 0;
        if (value == 0)
        {
            return;
        }

        _log.Debug("RunPostponedTasksAsync - run {PostponedNumber} postponed tasks", value);

        var list = new List<Task>();
        for (int i = 0; i < value; i++)
        {
            list.Add(_mcc.EndCall());
        }

        await Task.WhenAll(list);
    }

    public void Dispose()
    {
        // Disposing the subscriptions also disposes the mute and hold controllers added to them.
        _subscriptions.Dispose();
    }
}
