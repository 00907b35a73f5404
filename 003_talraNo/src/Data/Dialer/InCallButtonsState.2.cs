/*
 * Holds one immutable snapshot of every in-call button's state, plus the mode of the
 * attendant-transfer button, with two preset values that differ only in Mute.
 */
namespace _talraNo.Data.Dialer;

public record InCallButtonsState(
    IconButtonState NewCall,
    IconButtonState Meeting,
    IconButtonState Transfer,
    IconButtonState AttendantTransfer,
    AttendantTransferBtnMode AttendantTransferMode,
    IconButtonState Dialpad,
    IconButtonState Video,
    IconButtonState Record,
    IconButtonState Hold,
    IconButtonState Mute
)
{
    /// <summary>
    /// Shown when no call is selected or the selected call is disconnected: every button is off and
    /// the transfer mode falls back to making a call for transfer.
    /// </summary>
    public static readonly InCallButtonsState Disabled = new(
        NewCall: IconButtonState.Disabled,
        Meeting: IconButtonState.Disabled,
        Transfer: IconButtonState.Disabled,
        AttendantTransfer: IconButtonState.Disabled,
        AttendantTransferMode: AttendantTransferBtnMode.MakeCallForTransfer,
        Dialpad: IconButtonState.Disabled,
        Video: IconButtonState.Disabled,
        Record: IconButtonState.Disabled,
        Hold: IconButtonState.Disabled,
        Mute: IconButtonState.Disabled
    );

    /// <summary>
    /// Base for a live call. It matches Disabled except that Mute is Enabled, and callers override
    /// the other fields with a `with` expression.
    /// </summary>
    public static readonly InCallButtonsState Default = new(
        NewCall: IconButtonState.Disabled,
        Meeting: IconButtonState.Disabled,
        Transfer: IconButtonState.Disabled,
        AttendantTransfer: IconButtonState.Disabled,
        AttendantTransferMode: AttendantTransferBtnMode.MakeCallForTransfer,
        Dialpad: IconButtonState.Disabled,
        Video: IconButtonState.Disabled,
        Record: IconButtonState.Disabled,
        Hold: IconButtonState.Disabled,
        Mute: IconButtonState.Enabled
    );
}
