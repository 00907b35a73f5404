/*
 * Immutable records describing a panel's active call and the actions available on it, each action
 * tied to a profile, display text and a LocConnection.
 */
using System;
using _talraNo.Data.Util;
using _talraNo.Telephony;

namespace _talraNo.Data.Panel;

public record ActiveCallInfoItem(
    string Id,
    string ProfileGuid,
    string Caller,
    string Callee,
    bool IsQueueCall,
    string QueueName,
    DateTime StartedAt,
    string Details,
    ActiveCallState State,
    bool IsBreached
);

/// <summary>
/// A single action is null when unavailable, while Whisper, Park and Transfer each hold zero or
/// more choices.
/// </summary>
public record ActiveCallActions(
    ActiveCallAction Pickup,
    ActiveCallAction Divert,
    ActiveCallAction Drop,
    ActiveCallAction Listen,
    ReadOnlyList<ActiveCallAction> Whisper,
    ActiveCallAction BargeIn,
    ReadOnlyList<ActiveCallAction> Park,
    ActiveCallAction Unpark,
    ReadOnlyList<ActiveCallAction> Transfer,
    ActiveCallAction StartRecording,
    ActiveCallAction StopRecording,
    ActiveCallAction QualityReport
)
{
    /// <summary>
    /// True only if all eight single actions are null and all three lists are empty.
    /// </summary>
    public bool IsEmpty()
    {
        return Pickup == null && Divert == null && Drop == null && Listen == null && Unpark == null
               && StartRecording == null && StopRecording == null && QualityReport == null
               && Whisper.IsEmpty() && Park.IsEmpty() && Transfer.IsEmpty();
    }
}

public record ActiveCallAction(string ProfileGuid, string Text, LocConnection Lc);
