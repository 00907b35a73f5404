/*
 * Declares immutable records for queue panel data: a per-agent status entry that also implements
 * the agent context menu item interface, a set of queue-wide statistics, and an internal pairing
 * of a network statistic with an integer id.
 */
namespace _talraNo.Data.Panel;

using System;

/// <summary>
/// Represents the status of a queue agent.
/// </summary>
public record QueueAgentStatusItem(
    string ProfileGuid,
    int QueueId,
    int AgentId,
    string Name,
    string Number,
    string Email,
    Data.Extensions.ExtensionStatusType ExtStatusType,
    bool QueueState,
    bool HasStat,
    DateTime? LastCall,
    TimeSpan? TotalAgentTime,
    int? AnsweredCalls,
    int? AbandonedCalls,
    Data.Contacts.CallContextCommunicationSource CallContextCommunicationSource,
    Data.Chats.ChatContextCommunicationSource ChatContextCommunicationSource,
    bool HasProvider
) : UI.IAgentContextMenuItem;


/// <summary>
/// Queue-wide figures; every value is nullable, so a missing statistic stays null instead of
/// reading as zero.
/// </summary>
public record QueueStatisticItem(
    TimeSpan? LongestWaitingTime,
    int? TotalCallsServiced,
    TimeSpan? AvarageWatingTime,
    TimeSpan? AvarageTalkingTime,
    int? TotalCallsAbandoned,
    int? TotalCallsWaiting
);


/// <summary>
/// Pairs a network Statistic with an int Id; internal, so it is visible only within this assembly.
/// </summary>
internal record QStatisticRecord(
    Data.Network.MyPhone.State.Queues.Statistic Statistic,
    int Id
);
