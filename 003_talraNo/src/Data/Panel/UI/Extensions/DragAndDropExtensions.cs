using Serilog;
using System;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Dialer;
using _talraNo.Telephony;

namespace _talraNo.Data.Panel.UI.Extensions;

/// <summary>
/// Maps a drag-and-drop action on an active call to the telephony operation that carries it out.
/// </summary>
public static class DragAndDropExtensions
{
    public static IObservable<Unit> HandleActiveCallDropAction(this DragAndDropAction dragAndDropAction,
        string targetNumber, ILogger logger,
        ILocalConnectionService localConnectionService, IDialerModel dialerModel)
    {
        ArgumentNullException.ThrowIfNull(dragAndDropAction);
        ArgumentNullException.ThrowIfNull(targetNumber);
        ArgumentNullException.ThrowIfNull(logger);
        ArgumentNullException.ThrowIfNull(localConnectionService);
        ArgumentNullException.ThrowIfNull(dialerModel);

        // Blind transfer and divert act on the dragged call's profile and connection; attended
        // transfer goes through the dialer model with only the target number. Any other action
        // yields a single completed unit so callers can subscribe uniformly.
        return dragAndDropAction.Actions switch
        {
            DragAndDropActions.BlindTransfer => localConnectionService.Transfer(
                dragAndDropAction.ActionData.ProfileGuid, dragAndDropAction.ActionData.Lc, targetNumber, false),
            DragAndDropActions.AttendedTransfer => dialerModel.PerformAttendedTransfer(targetNumber),
            DragAndDropActions.Divert => localConnectionService.Divert(dragAndDropAction.ActionData.ProfileGuid,
                dragAndDropAction.ActionData.Lc, targetNumber, false),
            _ => Observable.Return(Unit.Default)
        };
    }
}
