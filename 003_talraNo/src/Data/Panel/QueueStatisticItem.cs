/*
 * Immutable queue-wide figures; every value is nullable, so any may be absent.
 */
namespace _talraNo.Data.Panel;

public record QueueStatisticItem(TimeSpan? LongestWaitingTime, int? TotalCallsServiced, TimeSpan? AvarageWatingTime, TimeSpan? AvarageTalkingTime, int? TotalCallsAbandoned, int? TotalCallsWaiting);
