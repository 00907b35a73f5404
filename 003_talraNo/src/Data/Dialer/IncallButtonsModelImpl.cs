/*
 * Turns the currently selected call into a stream of button states and runs button actions against
 * that call. The state stream follows the call selector and rebuilds the buttons from the latest
 * call state and capabilities of each selected call. Actions sent through PerformAction are queued
 * in a subject and handled one at a time against whichever call is selected at that moment. The
 * action pipeline is subscribed once in the constructor, and its results are not observed.
 */
using _talraNo.Data.Util;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace _talraNo.Data.Dialer;

public class IncallButtonsModelImpl : IInCallButtonsModel
{
    private readonly ICallSelector _callSelector;
    /// <summary>
    /// Has no replay. The constructor subscribes the processing pipeline before any caller can push
    /// an action, so no action is lost.
    /// </summary>
    private readonly Subject<InCallAction> _actionSubj = new();

    public IncallButtonsModelImpl(ICallSelector callSelector)
    {
        _callSelector = callSelector;

        ButtonsStateStream = CreateButtonsStateStream();
        // Starts action handling eagerly. Without this subscription, PerformAction would push into
        // a subject with no subscribers and every action would be dropped.
        CreateActionProcessing().Subscribe();
    }

    public IObservable<InCallButtonsState> ButtonsStateStream { get; }

    public void PerformAction(InCallAction action) => _actionSubj.OnNext(action);

    private IObservable<InCallButtonsState> CreateButtonsStateStream()
    {
        return _callSelector.SelectedCallStream.SwitchMap(call =>
        {
            if (call is null)
                return Observable.Return(InCallButtonsState.Disabled);

            // Pairs the latest call state with the latest capabilities, so a new button state is
            // emitted when either changes. Nothing is emitted until both have produced a value.
            return call.GetCallStateStream().CombineLatest(call.GetCallCapabilities(), (state, capabilities) => (state, capabilities)).Select(state2cap =>
            {
                var (state, caps) = state2cap;

                // Checked before status, so a recovering call shows the Default preset (only Mute
                // enabled) whatever its status or capabilities are.
                if (state.IsRecovering)
                {
                    return InCallButtonsState.Default;
                }

                if (state.Status == CallStatus.Disconnected)
                {
                    return InCallButtonsState.Disabled;
                }

                IconButtonState attendantTransferState;
                AttendantTransferBtnMode attendantTransferMode;
                // When a second call is waiting to be merged, the button commits the transfer and
                // shows as activated, greyed if merging is not allowed. Otherwise it starts a call
                // for the transfer.
                if (caps.HasCallToMerge)
                {
                    attendantTransferState = caps.CanMergeCalls ? IconButtonState.Activated : IconButtonState.DisableActivated;
                    attendantTransferMode = AttendantTransferBtnMode.CommitTransfer;
                }
                else
                {
                    attendantTransferState = caps.CanAttTransfer ? IconButtonState.Enabled : IconButtonState.Disabled;
                    attendantTransferMode = AttendantTransferBtnMode.MakeCallForTransfer;
                }

                var transferState = caps.CanTransfer ? IconButtonState.Enabled : IconButtonState.Disabled;
                var confBtnState = caps.CanAddToPrivateConf ? IconButtonState.Enabled : IconButtonState.Disabled;

                // Fields not set here keep Default's values. Video is never overridden, so it
                // stays Disabled for every live call. Record reuses the mute helper, mapping
                // control ability and active recording the same way.
                return InCallButtonsState.Default with
                {
                    Mute = GetMuteBtnState(caps.CanToggleMute, state.IsMuted),
                    Hold = GetHoldBtnState(caps.CanToggleHold, state.Status),
                    NewCall = IconButtonState.Enabled,
                    Dialpad = GetDialpadBtnState(caps.CanSendDtmf),
                    Transfer = transferState,
                    Meeting = confBtnState,
                    AttendantTransfer = attendantTransferState,
                    AttendantTransferMode = attendantTransferMode,
                    Record = GetMuteBtnState(caps.CanControlRecord, caps.IsRecordActive),
                };
            });
        });
    }

    private static IconButtonState GetDialpadBtnState(bool canSendDtmf)
    {
        if (!canSendDtmf)
            return IconButtonState.Disabled;

        return IconButtonState.Enabled;
    }

    private static IconButtonState GetMuteBtnState(bool canToggleMute, bool isMuted)
    {
        return IconButtonState.Get(canToggleMute, isMuted);
    }

    /// <summary>
    /// Example: with CanToggleHold true, status OnHoldAndHeld gives Activated and Held gives
    /// Enabled. Any status outside the four listed, such as Disconnected, gives Disabled.
    /// </summary>
    private static IconButtonState GetHoldBtnState(bool canToggleHold, CallStatus status)
    {
        if (canToggleHold == false
            || status is not (CallStatus.Connected or CallStatus.OnHold or CallStatus.Held or CallStatus.OnHoldAndHeld))
        {
            return IconButtonState.Disabled;
        }

        if (status == CallStatus.OnHold || status == CallStatus.OnHoldAndHeld)
        {
            return IconButtonState.Activated;
        }

        return IconButtonState.Enabled;
    }

    private IObservable<Result<Unit>> CreateActionProcessing()
    {
        // Each action's inner stream must complete before the next one starts, so actions run in
        // the order they were pushed. Take(1) reads the current selection once and completes,
        // which lets the queue move on.
        return _actionSubj.ConcatMap(action =>
        {
            return _callSelector.SelectedCallStream
                .Take(1)
                .Select(call =>
                {
                    // A missing call, or an action with no matching case, produces a Failure
                    // result instead of throwing.
                    if (call is null)
                        return Result<Unit>.Failure(new InvalidOperationException("There is no selected call"));

                    switch (action)
                    {
                        case InCallAction.Drop:
                            call.Disconnect(CommandSource.Softphone);
                            return Result<Unit>.Success(Unit.Default);
                        case InCallAction.ToggleMute:
                            call.ToggleMute();
                            return Result<Unit>.Success(Unit.Default);
                        case InCallAction.ToggleHold:
                            call.ToggleHold();
                            return Result<Unit>.Success(Unit.Default);
                        // Commits the attendant transfer, matching the button's CommitTransfer
                        // mode.
                        case InCallAction.MergeCalls:
                            call.CommitAttTransfer();
                            return Result<Unit>.Success(Unit.Default);
                        case InCallAction.ToggleRecord:
                            call.ToggleRecord();
                            return Result<Unit>.Success(Unit.Default);
                    }

                    return Result<Unit>.Failure(new InvalidOperationException($"Unknown action {action}"));
                });
        });
    }
}
