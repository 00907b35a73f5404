/*
 * Defines the protobuf-net message classes for a tree of call-queue data: Queues holds QueueStat
 * entries, each QueueStat holds a QueueAgents list of QueueAgent, and each agent and queue carries
 * its own statistics message. Each scalar member stores its value in a nullable backing field, so
 * "never set" can be told apart from "set to the default". The getter hides that distinction from
 * readers. ShouldSerializeX reports whether the value was set, and ResetX returns it to the unset
 * state. Each class also keeps an extension slot, so a round trip preserves fields it does not
 * declare.
 */
namespace MyPhone.Notifications;

using global::System;
using global::System.Collections.Generic;
using global::System.IO;
using global::System.Threading;
using global::System.Threading.Tasks;
using global::ProtoBuf;

/// <summary>
/// Aggregate counters for one queue, sent as QueueStat.Stat. All counters and times are carried as
/// strings, so the producer decides their format and any reader has to parse them.
/// </summary>
[ProtoContract()]
public class QueueStatistics : IExtensible
{
    /// <summary>
    /// Starts null and is filled by protobuf-net only when the reader meets a field number this
    /// class does not declare, such as tags 2 and 3 here. Keeping it lets unknown fields survive a
    /// read-then-write round trip.
    /// </summary>
    private global::ProtoBuf.IExtension __pbn__extensionData;
    /// <summary>
    /// Explicit interface implementation, so it is reachable only through an IExtensible reference.
    /// With createIfMissing false it can return null when no unknown fields were read.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Tag 1 is the wire identity of Action in every class in this file. Renumbering it would make
    /// existing payloads decode into the wrong member.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
        // Returns the enum's zero value when the field was never set or was reset. A reader cannot
        // use this getter alone to tell "unset" from "set to zero"; ShouldSerializeAction tells
        // them apart.
        get => __pbn__Action.GetValueOrDefault();
        set { __pbn__Action = value; }
    }
    /// <summary>
    /// protobuf-net calls this by naming convention before writing Action. Once any value has been
    /// assigned, including the zero value, the field is written until ResetAction clears it.
    /// </summary>
    public bool ShouldSerializeAction() => __pbn__Action != null;
    /// <summary>
    /// After this call, ShouldSerializeAction is false and the getter falls back to the zero value.
    /// For example, setting Action and then calling ResetAction means the next serialization omits
    /// tag 1 entirely.
    /// </summary>
    public void ResetAction() => __pbn__Action = null;
    /// <summary>
    /// Null means absent. This nullable field is the real state behind both the Action getter and
    /// the serialization check.
    /// </summary>
    private ActionType? __pbn__Action;

    /// <summary>
    /// Declared tags jump from 1 to 4. Anything a sender writes under 2 or 3 lands in the extension
    /// data, not in a named property.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4), global::System.ComponentModel.DefaultValue("")]
    public string CurCallsWaiting
    {
        // The getter never returns null, so callers can use the result directly. An unset field
        // and an empty string look the same here.
        get => __pbn__CurCallsWaiting ?? "";
        // Assigning null is the same as calling ResetCurCallsWaiting, so the field is omitted on
        // the next write.
        set => __pbn__CurCallsWaiting = value;
    }
    /// <summary>
    /// The test is against null, not against empty. Setting CurCallsWaiting to "" therefore makes
    /// this return true, and an explicit empty string goes on the wire, while a never-set field
    /// does not.
    /// </summary>
    public bool ShouldSerializeCurCallsWaiting() => __pbn__CurCallsWaiting != null;
    public void ResetCurCallsWaiting() => __pbn__CurCallsWaiting = null;
    private string __pbn__CurCallsWaiting;

    [global::ProtoBuf.ProtoMember(5), global::System.ComponentModel.DefaultValue("")]
    public string CurCallsPolling
    {
        get => __pbn__CurCallsPolling ?? "";
        set => __pbn__CurCallsPolling = value;
    }
    public bool ShouldSerializeCurCallsPolling() => __pbn__CurCallsPolling != null;
    public void ResetCurCallsPolling() => __pbn__CurCallsPolling = null;
    private string __pbn__CurCallsPolling;

    [global::ProtoBuf.ProtoMember(6), global::System.ComponentModel.DefaultValue("")]
    public string CurCallsRepolling
    {
        get => __pbn__CurCallsRepolling ?? "";
        set => __pbn__CurCallsRepolling = value;
    }
    public bool ShouldSerializeCurCallsRepolling() => __pbn__CurCallsRepolling != null;
    public void ResetCurCallsRepolling() => __pbn__CurCallsRepolling = null;
    private string __pbn__CurCallsRepolling;

    [global::ProtoBuf.ProtoMember(7), global::System.ComponentModel.DefaultValue("")]
    public string CurCallsServicing
    {
        get => __pbn__CurCallsServicing ?? "";
        set => __pbn__CurCallsServicing = value;
    }
    public bool ShouldSerializeCurCallsServicing() => __pbn__CurCallsServicing != null;
    public void ResetCurCallsServicing() => __pbn__CurCallsServicing = null;
    private string __pbn__CurCallsServicing;

    /// <summary>
    /// Holds a running total as text, with no parsing or validation in this class. A value such as
    /// "12" is stored and sent exactly as given.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8), global::System.ComponentModel.DefaultValue("")]
    public string TotalCallsIn
    {
        get => __pbn__TotalCallsIn ?? "";
        set => __pbn__TotalCallsIn = value;
    }
    public bool ShouldSerializeTotalCallsIn() => __pbn__TotalCallsIn != null;
    public void ResetTotalCallsIn() => __pbn__TotalCallsIn = null;
    private string __pbn__TotalCallsIn;

    [global::ProtoBuf.ProtoMember(9), global::System.ComponentModel.DefaultValue("")]
    public string TotalCallsServiced
    {
        get => __pbn__TotalCallsServiced ?? "";
        set => __pbn__TotalCallsServiced = value;
    }
    public bool ShouldSerializeTotalCallsServiced() => __pbn__TotalCallsServiced != null;
    public void ResetTotalCallsServiced() => __pbn__TotalCallsServiced = null;
    private string __pbn__TotalCallsServiced;

    [global::ProtoBuf.ProtoMember(10), global::System.ComponentModel.DefaultValue("")]
    public string TotalCallsDroppedInWait
    {
        get => __pbn__TotalCallsDroppedInWait ?? "";
        set => __pbn__TotalCallsDroppedInWait = value;
    }
    public bool ShouldSerializeTotalCallsDroppedInWait() => __pbn__TotalCallsDroppedInWait != null;
    public void ResetTotalCallsDroppedInWait() => __pbn__TotalCallsDroppedInWait = null;
    private string __pbn__TotalCallsDroppedInWait;

    [global::ProtoBuf.ProtoMember(11), global::System.ComponentModel.DefaultValue("")]
    public string TotalCallsDroppedInPoll
    {
        get => __pbn__TotalCallsDroppedInPoll ?? "";
        set => __pbn__TotalCallsDroppedInPoll = value;
    }
    public bool ShouldSerializeTotalCallsDroppedInPoll() => __pbn__TotalCallsDroppedInPoll != null;
    public void ResetTotalCallsDroppedInPoll() => __pbn__TotalCallsDroppedInPoll = null;
    private string __pbn__TotalCallsDroppedInPoll;

    [global::ProtoBuf.ProtoMember(12), global::System.ComponentModel.DefaultValue("")]
    public string TotalAgentsDialed
    {
        get => __pbn__TotalAgentsDialed ?? "";
        set => __pbn__TotalAgentsDialed = value;
    }
    public bool ShouldSerializeTotalAgentsDialed() => __pbn__TotalAgentsDialed != null;
    public void ResetTotalAgentsDialed() => __pbn__TotalAgentsDialed = null;
    private string __pbn__TotalAgentsDialed;

    [global::ProtoBuf.ProtoMember(13), global::System.ComponentModel.DefaultValue("")]
    public string TotalAgentsRefused
    {
        get => __pbn__TotalAgentsRefused ?? "";
        set => __pbn__TotalAgentsRefused = value;
    }
    public bool ShouldSerializeTotalAgentsRefused() => __pbn__TotalAgentsRefused != null;
    public void ResetTotalAgentsRefused() => __pbn__TotalAgentsRefused = null;
    private string __pbn__TotalAgentsRefused;

    [global::ProtoBuf.ProtoMember(14), global::System.ComponentModel.DefaultValue("")]
    public string TotalAgentCallsExpired
    {
        get => __pbn__TotalAgentCallsExpired ?? "";
        set => __pbn__TotalAgentCallsExpired = value;
    }
    public bool ShouldSerializeTotalAgentCallsExpired() => __pbn__TotalAgentCallsExpired != null;
    public void ResetTotalAgentCallsExpired() => __pbn__TotalAgentCallsExpired = null;
    private string __pbn__TotalAgentCallsExpired;

    [global::ProtoBuf.ProtoMember(15), global::System.ComponentModel.DefaultValue("")]
    public string TotalCallsReachedMaxTime
    {
        get => __pbn__TotalCallsReachedMaxTime ?? "";
        set => __pbn__TotalCallsReachedMaxTime = value;
    }
    public bool ShouldSerializeTotalCallsReachedMaxTime() => __pbn__TotalCallsReachedMaxTime != null;
    public void ResetTotalCallsReachedMaxTime() => __pbn__TotalCallsReachedMaxTime = null;
    private string __pbn__TotalCallsReachedMaxTime;

    [global::ProtoBuf.ProtoMember(16), global::System.ComponentModel.DefaultValue("")]
    public string TotalUserRequestedEnd
    {
        get => __pbn__TotalUserRequestedEnd ?? "";
        set => __pbn__TotalUserRequestedEnd = value;
    }
    public bool ShouldSerializeTotalUserRequestedEnd() => __pbn__TotalUserRequestedEnd != null;
    public void ResetTotalUserRequestedEnd() => __pbn__TotalUserRequestedEnd = null;
    private string __pbn__TotalUserRequestedEnd;

    [global::ProtoBuf.ProtoMember(17), global::System.ComponentModel.DefaultValue("")]
    public string TotalNoAgentsEnded
    {
        get => __pbn__TotalNoAgentsEnded ?? "";
        set => __pbn__TotalNoAgentsEnded = value;
    }
    public bool ShouldSerializeTotalNoAgentsEnded() => __pbn__TotalNoAgentsEnded != null;
    public void ResetTotalNoAgentsEnded() => __pbn__TotalNoAgentsEnded = null;
    private string __pbn__TotalNoAgentsEnded;

    [global::ProtoBuf.ProtoMember(18), global::System.ComponentModel.DefaultValue("")]
    public string TotalTransfersFailed
    {
        get => __pbn__TotalTransfersFailed ?? "";
        set => __pbn__TotalTransfersFailed = value;
    }
    public bool ShouldSerializeTotalTransfersFailed() => __pbn__TotalTransfersFailed != null;
    public void ResetTotalTransfersFailed() => __pbn__TotalTransfersFailed = null;
    private string __pbn__TotalTransfersFailed;

    [global::ProtoBuf.ProtoMember(19), global::System.ComponentModel.DefaultValue("")]
    public string TotalCallbacksRequested
    {
        get => __pbn__TotalCallbacksRequested ?? "";
        set => __pbn__TotalCallbacksRequested = value;
    }
    public bool ShouldSerializeTotalCallbacksRequested() => __pbn__TotalCallbacksRequested != null;
    public void ResetTotalCallbacksRequested() => __pbn__TotalCallbacksRequested = null;
    private string __pbn__TotalCallbacksRequested;

    [global::ProtoBuf.ProtoMember(20), global::System.ComponentModel.DefaultValue("")]
    public string TotalCallbacksServiced
    {
        get => __pbn__TotalCallbacksServiced ?? "";
        set => __pbn__TotalCallbacksServiced = value;
    }
    public bool ShouldSerializeTotalCallbacksServiced() => __pbn__TotalCallbacksServiced != null;
    public void ResetTotalCallbacksServiced() => __pbn__TotalCallbacksServiced = null;
    private string __pbn__TotalCallbacksServiced;

    [global::ProtoBuf.ProtoMember(21), global::System.ComponentModel.DefaultValue("")]
    public string TotalCallbacksFailed
    {
        get => __pbn__TotalCallbacksFailed ?? "";
        set => __pbn__TotalCallbacksFailed = value;
    }
    public bool ShouldSerializeTotalCallbacksFailed() => __pbn__TotalCallbacksFailed != null;
    public void ResetTotalCallbacksFailed() => __pbn__TotalCallbacksFailed = null;
    private string __pbn__TotalCallbacksFailed;

    /// <summary>
    /// Durations are also text. Nothing here fixes their unit or format, so producer and consumer
    /// must agree on both.
    /// </summary>
    [global::ProtoBuf.ProtoMember(22), global::System.ComponentModel.DefaultValue("")]
    public string TotalWaitingTime
    {
        get => __pbn__TotalWaitingTime ?? "";
        set => __pbn__TotalWaitingTime = value;
    }
    public bool ShouldSerializeTotalWaitingTime() => __pbn__TotalWaitingTime != null;
    public void ResetTotalWaitingTime() => __pbn__TotalWaitingTime = null;
    private string __pbn__TotalWaitingTime;

    [global::ProtoBuf.ProtoMember(23), global::System.ComponentModel.DefaultValue("")]
    public string TotalServicingTime
    {
        get => __pbn__TotalServicingTime ?? "";
        set => __pbn__TotalServicingTime = value;
    }
    public bool ShouldSerializeTotalServicingTime() => __pbn__TotalServicingTime != null;
    public void ResetTotalServicingTime() => __pbn__TotalServicingTime = null;
    private string __pbn__TotalServicingTime;

    /// <summary>
    /// A maximum rather than a sum. It is still held as an opaque string with the same set/unset
    /// rules as the counters above it.
    /// </summary>
    [global::ProtoBuf.ProtoMember(24), global::System.ComponentModel.DefaultValue("")]
    public string LongestWaitingTime
    {
        get => __pbn__LongestWaitingTime ?? "";
        set => __pbn__LongestWaitingTime = value;
    }
    public bool ShouldSerializeLongestWaitingTime() => __pbn__LongestWaitingTime != null;
    public void ResetLongestWaitingTime() => __pbn__LongestWaitingTime = null;
    private string __pbn__LongestWaitingTime;

    [global::ProtoBuf.ProtoMember(25), global::System.ComponentModel.DefaultValue("")]
    public string TotalCallsEscalated
    {
        get => __pbn__TotalCallsEscalated ?? "";
        set => __pbn__TotalCallsEscalated = value;
    }
    public bool ShouldSerializeTotalCallsEscalated() => __pbn__TotalCallsEscalated != null;
    public void ResetTotalCallsEscalated() => __pbn__TotalCallsEscalated = null;
    private string __pbn__TotalCallsEscalated;

    /// <summary>
    /// Tag 26 is the highest used in QueueStatistics. New fields need unused numbers, and because 2
    /// and 3 are skipped here, reusing them could collide with whatever a sender already puts
    /// there.
    /// </summary>
    [global::ProtoBuf.ProtoMember(26), global::System.ComponentModel.DefaultValue("")]
    public string TotalCallsAbandoned
    {
        get => __pbn__TotalCallsAbandoned ?? "";
        set => __pbn__TotalCallsAbandoned = value;
    }
    public bool ShouldSerializeTotalCallsAbandoned() => __pbn__TotalCallsAbandoned != null;
    public void ResetTotalCallsAbandoned() => __pbn__TotalCallsAbandoned = null;
    private string __pbn__TotalCallsAbandoned;
}

/// <summary>
/// Per-agent totals, attached to QueueAgent.Stat. It follows the same nullable-backing and
/// string-counter rules as QueueStatistics, with its own tag numbering.
/// </summary>
[ProtoContract()]
public class QueueAgentStat : IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
        get => __pbn__Action.GetValueOrDefault();
        set { __pbn__Action = value; }
    }
    public bool ShouldSerializeAction() => __pbn__Action != null;
    public void ResetAction() => __pbn__Action = null;
    private ActionType? __pbn__Action;

    /// <summary>
    /// Tags start at 3 after Action, leaving tag 2 undeclared. A sender's tag 2 value would be kept
    /// only in the extension data.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3), global::System.ComponentModel.DefaultValue("")]
    public string TotalTimesDialed
    {
        get => __pbn__TotalTimesDialed ?? "";
        set => __pbn__TotalTimesDialed = value;
    }
    public bool ShouldSerializeTotalTimesDialed() => __pbn__TotalTimesDialed != null;
    public void ResetTotalTimesDialed() => __pbn__TotalTimesDialed = null;
    private string __pbn__TotalTimesDialed;

    [global::ProtoBuf.ProtoMember(4), global::System.ComponentModel.DefaultValue("")]
    public string TotalTimesRefused
    {
        get => __pbn__TotalTimesRefused ?? "";
        set => __pbn__TotalTimesRefused = value;
    }
    public bool ShouldSerializeTotalTimesRefused() => __pbn__TotalTimesRefused != null;
    public void ResetTotalTimesRefused() => __pbn__TotalTimesRefused = null;
    private string __pbn__TotalTimesRefused;

    [global::ProtoBuf.ProtoMember(5), global::System.ComponentModel.DefaultValue("")]
    public string TotalTimesCallExpired
    {
        get => __pbn__TotalTimesCallExpired ?? "";
        set => __pbn__TotalTimesCallExpired = value;
    }
    public bool ShouldSerializeTotalTimesCallExpired() => __pbn__TotalTimesCallExpired != null;
    public void ResetTotalTimesCallExpired() => __pbn__TotalTimesCallExpired = null;
    private string __pbn__TotalTimesCallExpired;

    [global::ProtoBuf.ProtoMember(6), global::System.ComponentModel.DefaultValue("")]
    public string TotalCallsServiced
    {
        get => __pbn__TotalCallsServiced ?? "";
        set => __pbn__TotalCallsServiced = value;
    }
    public bool ShouldSerializeTotalCallsServiced() => __pbn__TotalCallsServiced != null;
    public void ResetTotalCallsServiced() => __pbn__TotalCallsServiced = null;
    private string __pbn__TotalCallsServiced;

    /// <summary>
    /// Talk time is text like the other durations. The class does no arithmetic on it.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7), global::System.ComponentModel.DefaultValue("")]
    public string TotalTalkTime
    {
        get => __pbn__TotalTalkTime ?? "";
        set => __pbn__TotalTalkTime = value;
    }
    public bool ShouldSerializeTotalTalkTime() => __pbn__TotalTalkTime != null;
    public void ResetTotalTalkTime() => __pbn__TotalTalkTime = null;
    private string __pbn__TotalTalkTime;

    [global::ProtoBuf.ProtoMember(8), global::System.ComponentModel.DefaultValue("")]
    public string TotalCallsEscalated
    {
        get => __pbn__TotalCallsEscalated ?? "";
        set => __pbn__TotalCallsEscalated = value;
    }
    public bool ShouldSerializeTotalCallsEscalated() => __pbn__TotalCallsEscalated != null;
    public void ResetTotalCallsEscalated() => __pbn__TotalCallsEscalated = null;
    private string __pbn__TotalCallsEscalated;

    [global::ProtoBuf.ProtoMember(9), global::System.ComponentModel.DefaultValue("")]
    public string TotalLoggedInTime
    {
        get => __pbn__TotalLoggedInTime ?? "";
        set => __pbn__TotalLoggedInTime = value;
    }
    public bool ShouldSerializeTotalLoggedInTime() => __pbn__TotalLoggedInTime != null;
    public void ResetTotalLoggedInTime() => __pbn__TotalLoggedInTime = null;
    private string __pbn__TotalLoggedInTime;

    /// <summary>
    /// The name says UTC, but the class stores any string unchanged. Any time-zone or format
    /// guarantee has to come from the code that sets it.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10), global::System.ComponentModel.DefaultValue("")]
    public string LastLogInUtc
    {
        get => __pbn__LastLogInUtc ?? "";
        set => __pbn__LastLogInUtc = value;
    }
    public bool ShouldSerializeLastLogInUtc() => __pbn__LastLogInUtc != null;
    public void ResetLastLogInUtc() => __pbn__LastLogInUtc = null;
    private string __pbn__LastLogInUtc;

    /// <summary>
    /// It is set and reset independently of LastLogInUtc. The class does not enforce any ordering
    /// between the two timestamps.
    /// </summary>
    [global::ProtoBuf.ProtoMember(11), global::System.ComponentModel.DefaultValue("")]
    public string LastLogOutUtc
    {
        get => __pbn__LastLogOutUtc ?? "";
        set => __pbn__LastLogOutUtc = value;
    }
    public bool ShouldSerializeLastLogOutUtc() => __pbn__LastLogOutUtc != null;
    public void ResetLastLogOutUtc() => __pbn__LastLogOutUtc = null;
    private string __pbn__LastLogOutUtc;
}

/// <summary>
/// One agent entry in a queue. It combines identity, display fields and a nested statistics message
/// with live state (active calls, status flags, priority).
/// </summary>
[ProtoContract()]
public class QueueAgent : IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
        get => __pbn__Action.GetValueOrDefault();
        set { __pbn__Action = value; }
    }
    public bool ShouldSerializeAction() => __pbn__Action != null;
    public void ResetAction() => __pbn__Action = null;
    private ActionType? __pbn__Action;

    /// <summary>
    /// Unlike the string and enum members, Id has no DefaultValue attribute. Presence still depends
    /// only on the nullable backing field.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    public int Id
    {
        // When unset, this reads as 0. A consumer matching agents by Id should check
        // ShouldSerializeId first, so an absent Id is not taken for agent 0.
        get => __pbn__Id.GetValueOrDefault();
        set { __pbn__Id = value; }
    }
    /// <summary>
    /// Setting Id to 0 makes this true, so 0 is written explicitly. A never-set Id is omitted.
    /// </summary>
    public bool ShouldSerializeId() => __pbn__Id != null;
    public void ResetId() => __pbn__Id = null;
    private int? __pbn__Id;

    [global::ProtoBuf.ProtoMember(3), global::System.ComponentModel.DefaultValue("")]
    public string Number
    {
        get => __pbn__Number ?? "";
        set => __pbn__Number = value;
    }
    public bool ShouldSerializeNumber() => __pbn__Number != null;
    public void ResetNumber() => __pbn__Number = null;
    private string __pbn__Number;

    [global::ProtoBuf.ProtoMember(4), global::System.ComponentModel.DefaultValue("")]
    public string FirstName
    {
        get => __pbn__FirstName ?? "";
        set => __pbn__FirstName = value;
    }
    public bool ShouldSerializeFirstName() => __pbn__FirstName != null;
    public void ResetFirstName() => __pbn__FirstName = null;
    private string __pbn__FirstName;

    [global::ProtoBuf.ProtoMember(5), global::System.ComponentModel.DefaultValue("")]
    public string LastName
    {
        get => __pbn__LastName ?? "";
        set => __pbn__LastName = value;
    }
    public bool ShouldSerializeLastName() => __pbn__LastName != null;
    public void ResetLastName() => __pbn__LastName = null;
    private string __pbn__LastName;

    /// <summary>
    /// Message-typed members have no backing field or ShouldSerialize pair. Null means the
    /// sub-message is absent and is not written, and after a read it can be null if the sender left
    /// it out.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6)]
    public QueueAgentStat Stat { get; set; }

    /// <summary>
    /// Uses the LocalConnections message type. It is null unless a sender included it or code
    /// assigns an instance.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7)]
    public LocalConnections ActiveCalls { get; set; }

    /// <summary>
    /// An unset QueueStatus reads as false. Only ShouldSerializeQueueStatus shows whether false was
    /// actually sent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8)]
    public bool QueueStatus
    {
        get => __pbn__QueueStatus.GetValueOrDefault();
        set { __pbn__QueueStatus = value; }
    }
    /// <summary>
    /// An explicit false counts as present here. Assigning false therefore still puts tag 8 on the
    /// wire.
    /// </summary>
    public bool ShouldSerializeQueueStatus() => __pbn__QueueStatus != null;
    public void ResetQueueStatus() => __pbn__QueueStatus = null;
    private bool? __pbn__QueueStatus;

    [global::ProtoBuf.ProtoMember(9)]
    public bool Available
    {
        // Same pattern as QueueStatus: false is returned both when the value is absent and when
        // false was explicitly set.
        get => __pbn__Available.GetValueOrDefault();
        set { __pbn__Available = value; }
    }
    public bool ShouldSerializeAvailable() => __pbn__Available != null;
    public void ResetAvailable() => __pbn__Available = null;
    private bool? __pbn__Available;

    /// <summary>
    /// It has no DefaultValue, and 0 is returned when unset. An explicit Priority of 0 is still
    /// written because presence is tracked separately.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10)]
    public int Priority
    {
        get => __pbn__Priority.GetValueOrDefault();
        set { __pbn__Priority = value; }
    }
    public bool ShouldSerializePriority() => __pbn__Priority != null;
    public void ResetPriority() => __pbn__Priority = null;
    private int? __pbn__Priority;
}

/// <summary>
/// Wraps the agent list with its own Action, so the list as a whole and each QueueAgent inside it
/// carry separate Action values.
/// </summary>
[ProtoContract()]
public class QueueAgents : IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
        get => __pbn__Action.GetValueOrDefault();
        set { __pbn__Action = value; }
    }
    public bool ShouldSerializeAction() => __pbn__Action != null;
    public void ResetAction() => __pbn__Action = null;
    private ActionType? __pbn__Action;

    /// <summary>
    /// Get-only and created empty, so Items is never null and callers add to it instead of
    /// replacing it. An empty list writes nothing, and protobuf-net appends entries read from the
    /// wire into this existing list.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    public List<QueueAgent> Items { get; } = new();
}

/// <summary>
/// One queue's full snapshot: identity, its agents, aggregate statistics and three call lists. Each
/// nested member can be independently absent.
/// </summary>
[ProtoContract()]
public class QueueStat : IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
        get => __pbn__Action.GetValueOrDefault();
        set { __pbn__Action = value; }
    }
    public bool ShouldSerializeAction() => __pbn__Action != null;
    public void ResetAction() => __pbn__Action = null;
    private ActionType? __pbn__Action;

    /// <summary>
    /// Reads as 0 when absent, so ShouldSerializeId is the way to tell a missing Id from an
    /// explicit 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    public int Id
    {
        get => __pbn__Id.GetValueOrDefault();
        set { __pbn__Id = value; }
    }
    public bool ShouldSerializeId() => __pbn__Id != null;
    public void ResetId() => __pbn__Id = null;
    private int? __pbn__Id;

    /// <summary>
    /// Name and Number both fall back to "" when unset. Only their ShouldSerialize methods show
    /// whether either was supplied.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3), global::System.ComponentModel.DefaultValue("")]
    public string Name
    {
        get => __pbn__Name ?? "";
        set => __pbn__Name = value;
    }
    public bool ShouldSerializeName() => __pbn__Name != null;
    public void ResetName() => __pbn__Name = null;
    private string __pbn__Name;

    [global::ProtoBuf.ProtoMember(4), global::System.ComponentModel.DefaultValue("")]
    public string Number
    {
        get => __pbn__Number ?? "";
        set => __pbn__Number = value;
    }
    public bool ShouldSerializeNumber() => __pbn__Number != null;
    public void ResetNumber() => __pbn__Number = null;
    private string __pbn__Number;

    /// <summary>
    /// Holds the nested agent list, reached as Agents.Items. Code walking the tree must allow for
    /// Agents being null before it touches Items.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5)]
    public QueueAgents Agents { get; set; }

    /// <summary>
    /// This is the queue-level QueueStatistics, a different type from the per-agent QueueAgentStat
    /// found under each QueueAgent.Stat.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6)]
    public QueueStatistics Stat { get; set; }

    /// <summary>
    /// WaitingCalls, PollingCalls and CallBackCalls share the LocalConnections type but sit under
    /// distinct tags 7, 8 and 9. Each can be null independently.
    /// </summary>
    [global::ProtoBuf.ProtoMember(7)]
    public LocalConnections WaitingCalls { get; set; }

    [global::ProtoBuf.ProtoMember(8)]
    public LocalConnections PollingCalls { get; set; }

    [global::ProtoBuf.ProtoMember(9)]
    public LocalConnections CallBackCalls { get; set; }

    /// <summary>
    /// Tag 10 mirrors QueueAgent.Available in shape. An unset value reads as false.
    /// </summary>
    [global::ProtoBuf.ProtoMember(10)]
    public bool Available
    {
        get => __pbn__Available.GetValueOrDefault();
        set { __pbn__Available = value; }
    }
    public bool ShouldSerializeAvailable() => __pbn__Available != null;
    public void ResetAvailable() => __pbn__Available = null;
    private bool? __pbn__Available;
}

/// <summary>
/// Root of this message tree. It holds a list of QueueStat, each of which nests agents and
/// statistics beneath it.
/// </summary>
[ProtoContract()]
public class Queues : IExtensible
{
    private global::ProtoBuf.IExtension __pbn__extensionData;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        => global::ProtoBuf.Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

    /// <summary>
    /// Separate from the Action on each QueueStat. Setting it here does not change the nested
    /// entries.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1), global::System.ComponentModel.DefaultValue(ActionType.NoUpdates)]
    public ActionType Action
    {
        get => __pbn__Action.GetValueOrDefault();
        set { __pbn__Action = value; }
    }
    public bool ShouldSerializeAction() => __pbn__Action != null;
    public void ResetAction() => __pbn__Action = null;
    private ActionType? __pbn__Action;

    /// <summary>
    /// Never null and starts empty. A read appends each QueueStat it decodes, so reading into an
    /// instance that already holds entries keeps the old ones ahead of the new.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2)]
    public List<QueueStat> Items { get; } = new();
}
