/*
 * Works out the enabled, disabled or activated state of each in-call button from whichever call is
 * currently selected, and sends button presses to that call. The state stream follows the
 * selection: for each selected call it pairs the call's state stream with its capabilities stream
 * and rebuilds the whole record whenever either one emits. Button presses go through a subject and
 * are handled one at a time, in order, and each press reads the selected call once. The
 * constructor starts action handling, so presses are acted on even when nobody observes the
 * results.
 */
using _talraNo.Data.Util;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using IDisposable = System.IDisposable;

namespace _talraNo.Data.Dialer;

public record InCallButtonsState(
    IconButtonState NewCall,
    IconButtonState Transfer,
    IconButtonState Meeting,
    ConfBtnMode MeetingMode,
    IconButtonState AttendantTransfer,
    AttendantTransferBtnMode AttendantTransferMode,
    IconButtonState Dialpad,
    IconButtonState Video,
    IconButtonState Record,
    IconButtonState Hold,
    IconButtonState Mute)
{
    /// <summary>
    /// Used when no call is selected or the call is disconnected; the two mode fields still need a
    /// value, although every button is disabled.
    /// </summary>
    public static readonly InCallButtonsState Disabled = new(
        NewCall: IconButtonState.Disabled,
        Transfer: IconButtonState.Disabled,
        Meeting: IconButtonState.Disabled,
        MeetingMode: ConfBtnMode.ManageConf,
        AttendantTransfer: IconButtonState.Disabled,
        AttendantTransferMode: AttendantTransferBtnMode.MakeCallForTransfer,
        Dialpad: IconButtonState.Disabled,
        Video: IconButtonState.Disabled,
        Record: IconButtonState.Disabled,
        Hold: IconButtonState.Disabled,
        Mute: IconButtonState.Disabled);

    /// <summary>
    /// Same as Disabled except that Mute is enabled; it is returned while a call is recovering and
    /// is the base that the computed state overrides with `with`.
    /// </summary>
    public static readonly InCallButtonsState Default = new(
        NewCall: IconButtonState.Disabled,
        Transfer: IconButtonState.Disabled,
        Meeting: IconButtonState.Disabled,
        MeetingMode: ConfBtnMode.ManageConf,
        AttendantTransfer: IconButtonState.Disabled,
        AttendantTransferMode: AttendantTransferBtnMode.MakeCallForTransfer,
        Dialpad: IconButtonState.Disabled,
        Video: IconButtonState.Disabled,
        Record: IconButtonState.Disabled,
        Hold: IconButtonState.Disabled,
        Mute: IconButtonState.Enabled);
}

public class IncallButtonsModelImpl : IInCallButtonsModel
{
    /// <summary>
    /// PerformAction pushes presses into this subject and CreateActionProcessing consumes them; it
    /// is the only link between the two.
    /// </summary>
    private readonly ISubject<InCallAction> _actionSubj = new Subject<InCallAction>();
    private readonly ICallSelector _callSelector;

    public IncallButtonsModelImpl(ICallSelector callSelector)
    {
        _callSelector = callSelector;
        ButtonsStateStream = CreateButtonsStateStream();
        // The Result values are thrown away, so a press with no selected call, or an unknown
        // action, has no visible effect.
        CreateActionProcessing().Subscribe();
    }

    public IObservable<InCallButtonsState> ButtonsStateStream { get; }

    public void PerformAction(InCallAction action)
    {
        _actionSubj.OnNext(action);
    }

    private IObservable<InCallButtonsState> CreateButtonsStateStream()
    {
        // SwitchMap drops the previous call's inner stream when the selection changes, so late
        // events from a deselected call cannot overwrite the buttons of the new one.
        return _callSelector.SelectedCallStream.SwitchMap(call =>
        {
            if(call == null)
            {
                return Observable.Return(InCallButtonsState.Disabled);
            }
            // CombineLatest emits nothing until both the state and the capabilities streams have
            // emitted at least once; after that, each update from either side recomputes every
            // button.
            return call.GetCallStateStream()
                .CombineLatest(call.GetCallCapabilities(), (state, capabilities) => (state, capabilities))
                .Select(state2cap =>
                {
                    var (callState, callCap) = state2cap;
                    if(callState.IsRecovering)
                    {
                        //Buttons could be disabled or enabled, depending on sip state in recovery.
                        //We update them not using sip state, but rather responding to call capabilities events
                        //(which respect sip state)
                        return InCallButtonsState.Default;
                    }
                    // This check comes after the recovery check, so a call that is recovering gets
                    // Default even if its status is Disconnected.
                    if(callState.Status == CallStatus.Disconnected)
                    {
                        return InCallButtonsState.Disabled;
                    }

                    IconButtonState attTransferBtnState;
                    AttendantTransferBtnMode attTransferBtnMode;
                    // While another call is waiting to be merged, the button switches to commit
                    // mode; for example, HasCallToMerge true with CanMergeCalls false gives
                    // DisableActivated in CommitTransfer mode.
                    if(callCap.HasCallToMerge)
                    {
                        attTransferBtnState = callCap.CanMergeCalls
                            ? IconButtonState.Activated
                            : IconButtonState.DisableActivated;
                        attTransferBtnMode = AttendantTransferBtnMode.CommitTransfer;
                    }
                    else
                    {
                        attTransferBtnState = callCap.CanAttTransfer
                            ? IconButtonState.Enabled
                            : IconButtonState.Disabled;
                        attTransferBtnMode = AttendantTransferBtnMode.MakeCallForTransfer;
                    }


                    var transferBtnState = callCap.CanTransfer ? IconButtonState.Enabled : IconButtonState.Disabled;

                    // None and SelectMethod both map to SelectMethod, so the mode alone does not
                    // show whether the button is usable; the state switch below decides that. An
                    // unlisted value throws and ends the stream with an error.
                    var meetingBtnMode = callCap.AllowedConfAction switch
                    {
                        AllowedConfAction.None => ConfBtnMode.SelectMethod,
                        AllowedConfAction.SelectMethod => ConfBtnMode.SelectMethod,
                        AllowedConfAction.MergeToPrivateConf => ConfBtnMode.MergeToConf,
                        AllowedConfAction.ManageExistingConf => ConfBtnMode.ManageConf,
                        AllowedConfAction.CreateConsultatively => ConfBtnMode.CreateConsultatively,
                        _ => throw new ArgumentOutOfRangeException(
                            $"Unknown conf mode `{callCap.AllowedConfAction}`"),
                    };

                    // Only CreateConsultatively shows the button as Activated, and only None
                    // disables it.
                    var meetingBtnState = callCap.AllowedConfAction switch
                    {
                        AllowedConfAction.None => IconButtonState.Disabled,
                        AllowedConfAction.SelectMethod => IconButtonState.Enabled,
                        AllowedConfAction.MergeToPrivateConf => IconButtonState.Enabled,
                        AllowedConfAction.ManageExistingConf => IconButtonState.Enabled,
                        AllowedConfAction.CreateConsultatively => IconButtonState.Activated,
                        _ => throw new ArgumentOutOfRangeException(
                            $"Unknown conf mode `{callCap.AllowedConfAction}`"),
                    };

                    // Video is never overridden, so it stays Disabled for a connected call. Record
                    // reuses the mute helper because it is the same kind of toggle, given as
                    // whether it can be toggled and whether it is currently on.
                    return InCallButtonsState.Default with
                    {
                        Mute = GetMuteBtnState(callCap.CanToggleMute, callState.IsMuted),
                        Hold = GetHoldBtnState(callCap.CanToggleHold, callState.Status),
                        NewCall = IconButtonState.Enabled,
                        Dialpad = GetDialpadBtnState(callCap.CanSendDtmf),
                        Transfer = transferBtnState,
                        Meeting = meetingBtnState,
                        MeetingMode = meetingBtnMode,
                        AttendantTransfer = attTransferBtnState,
                        AttendantTransferMode = attTransferBtnMode,
                        Record = GetMuteBtnState(callCap.CanControlRecord, callCap.IsRecordActive),
                    };
                });
        });
    }

    private static IconButtonState GetDialpadBtnState(bool canSendDtmf)
    {
        if(!canSendDtmf)
        {
            return IconButtonState.Disabled;
        }

        return IconButtonState.Enabled;
    }

    /// <summary>
    /// Mute and Record share this mapping; both pass whether the toggle is allowed and whether it
    /// is currently on to IconButtonState.Get.
    /// </summary>
    private static IconButtonState GetMuteBtnState(bool canToggleMute, bool isMuted)
    {
        return IconButtonState.Get(canToggleMute, isMuted);
    }

    /// <summary>
    /// For example, CanToggleHold true with Held gives Enabled, with OnHold gives Activated, and
    /// with any status outside the four listed gives Disabled; CanToggleHold false always gives
    /// Disabled.
    /// </summary>
    private static IconButtonState GetHoldBtnState(bool canToggleHold, CallStatus status)
    {
        if(!(canToggleHold && status is
               CallStatus.Active or
               CallStatus.Held or
               CallStatus.OnHold or
               CallStatus.OnHoldAndHeld))
        {
            return IconButtonState.Disabled;
        }

        if(status is CallStatus.OnHold or
                CallStatus.OnHoldAndHeld)
        {
            return IconButtonState.Activated;
        }

        return IconButtonState.Enabled;
    }

    private IObservable<Result<Unit>> CreateActionProcessing()
    {
        // ConcatMap handles presses strictly in order and starts the next one only after the
        // current inner stream completes; Take(1) is what completes it, so a press waits until the
        // selection stream emits a call or null.
        return _actionSubj.ConcatMap(action =>
            _callSelector.SelectedCallStream
                .Take(1)
                .Select(call =>
                {
                    if(call == null)
                    {
                        return Result<Unit>.Failure(new InvalidOperationException("There is no selected call"));
                    }

                    switch(action)
                    {
                        // Drop is the only action that passes a command source, marking the
                        // hang-up as coming from the softphone.
                        case InCallAction.Drop:
                            call.Disconnect(CommandSource.Softphone);
                            return Result<Unit>.Success(Unit.Default);
                        case InCallAction.ToggleMute:
                            call.ToggleMute();
                            return Result<Unit>.Success(Unit.Default);
                        case InCallAction.ToggleHold:
                            call.ToggleHold();
                            return Result<Unit>.Success(Unit.Default);
                        // MergeCalls commits the attendant transfer, which matches the
                        // CommitTransfer mode the state stream sets when a call is waiting to be
                        // merged.
                        case InCallAction.MergeCalls:
                            call.CommitAttTransfer();
                            return Result<Unit>.Success(Unit.Default);
                        case InCallAction.ToggleRecord:
                            call.ToggleRecord();
                            return Result<Unit>.Success(Unit.Default);
                    }

                    // Reached for any action value not handled by the switch above.
                    return Result<Unit>.Failure(
                        new InvalidOperationException($"Unknown action {action}"));
                }));
    }
}
