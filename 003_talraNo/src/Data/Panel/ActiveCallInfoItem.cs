/*
 * Immutable records describe an active call for a panel and the actions a user may take on it;
 * each action pairs a profile GUID and text with a LocConnection, single actions are null when not
 * offered, and Whisper, Park and Transfer hold lists of choices.
 */
using _talraNo.Data.Util;
using _talraNo.Telephony;
using System;

namespace _talraNo.Data.Panel;

public record ActiveCallInfoItem(ACallId Id, string ProfileGuid, string Caller, string CallerNumber, string Callee,
  bool IsQueueCall, string QueueName, DateTime StartedAt, string Details, ActiveCallState State, bool IsBreached);

public record ActiveCallActions(
  ActiveCallAction? Pickup, ActiveCallAction? Divert, ActiveCallAction? Drop, ActiveCallAction? Listen,
  ReadOnlyList<ActiveCallAction> Whisper, ActiveCallAction? BargeIn, ReadOnlyList<ActiveCallAction> Park,
  ActiveCallAction? Unpark, ReadOnlyList<ActiveCallAction> Transfer, ActiveCallAction? AttendedTransfer, ActiveCallAction? StartRecording, ActiveCallAction? StopRecording,
  ActiveCallAction? QualityReport) {
  public bool IsEmpty() => Pickup == null && Divert == null && Drop == null && Listen == null && Unpark == null &&
                           StartRecording == null && StopRecording == null && QualityReport == null &&
                           Whisper.IsEmpty() && Park.IsEmpty() && Transfer.IsEmpty() && AttendedTransfer == null;
  /// <summary>
  /// Sets every nullable action to null and every list to ReadOnlyList.Empty, in constructor order,
  /// so IsEmpty returns true for the result.
  /// </summary>
  public static ActiveCallActions Empty() => new(null, null, null, null, ReadOnlyList<ActiveCallAction>.Empty, null,
    ReadOnlyList<ActiveCallAction>.Empty, null, ReadOnlyList<ActiveCallAction>.Empty, null, null, null, null);
}

public record ActiveCallAction(string ProfileGuid, string Text, LocConnection Lc);
