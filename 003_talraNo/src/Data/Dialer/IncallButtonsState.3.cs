/*
 * Holds the enabled or disabled state of each in-call button, plus the attendant transfer mode,
 * and offers two preset values.
 */
using ReactiveUI;
using DynamicData;

namespace _talraNo.Data.Dialer;

public record IncallButtonsState(IconButtonState NewCall, IconButtonState Meeting, IconButtonState Transfer, IconButtonState AttendantTransfer, AttendantTransferBtnMode AttendantTransferMode, IconButtonState Dialpad, IconButtonState Video, IconButtonState Record, IconButtonState Hold, IconButtonState Mute)
{
    /// <summary>
    /// Every button is disabled and the transfer mode is MakeCallForTransfer, so no in-call action
    /// is offered.
    /// </summary>
    public static readonly IncallButtonsState Disabled = new IncallButtonsState(NewCall: IconButtonState.Disabled, Meeting: IconButtonState.Disabled, Transfer: IconButtonState.Disabled, AttendantTransfer: IconButtonState.Disabled, AttendantTransferMode: AttendantTransferBtnMode.MakeCallForTransfer, Dialpad: IconButtonState.Disabled, Video: IconButtonState.Disabled, Record: IconButtonState.Disabled, Hold: IconButtonState.Disabled, Mute: IconButtonState.Disabled);

    /// <summary>
    /// This is the same as Disabled except that Mute is Enabled. Because records compare by value,
    /// Default equals Disabled is false.
    /// </summary>
    public static readonly IncallButtonsState Default = new IncallButtonsState(NewCall: IconButtonState.Disabled, Meeting: IconButtonState.Disabled, Transfer: IconButtonState.Disabled, AttendantTransfer: IconButtonState.Disabled, AttendantTransferMode: AttendantTransferBtnMode.MakeCallForTransfer, Dialpad: IconButtonState.Disabled, Video: IconButtonState.Disabled, Record: IconButtonState.Disabled, Hold: IconButtonState.Disabled, Mute: IconButtonState.Enabled);
}
