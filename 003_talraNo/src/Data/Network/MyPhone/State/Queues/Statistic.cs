/*
 * Holds one snapshot of queue statistics, turning the notification's string fields into nullable
 * counts and durations. Create is the only conversion step, and a null in any field means the
 * source value was absent or not a valid integer.
 */
namespace _talraNo.Data.Network.MyPhone.State.Queues;

/// <summary>
/// Every member is nullable so that a missing or unreadable value stays distinguishable from a real
/// zero.
/// </summary>
public record Statistic(
    int? CurCallsWaiting,
    int? CurCallsPolling,
    int? CurCallsRepolling,
    int? CurCallsServicing,
    int? TotalCallsIn,
    int? TotalCallsServiced,
    int? TotalCallsDroppedInWait,
    int? TotalCallsDroppedInPoll,
    int? TotalAgentsDialed,
    int? TotalAgentsRefused,
    int? TotalAgentCallsExpired,
    int? TotalCallsReachedMaxTime,
    int? TotalUserRequestedEnd,
    int? TotalNoAgentsEnded,
    int? TotalTransfersFailed,
    int? TotalCallbacksRequested,
    int? TotalCallbacksServiced,
    int? TotalCallbacksFailed,
    TimeSpan? TotalWaitingTime,
    TimeSpan? TotalServicingTime,
    TimeSpan? LongestWaitingTime,
    int? TotalCallsEscalated,
    int? TotalCallsAbandoned)
{
    /// <summary>
    /// A null qs makes every qs?.X expression null, and int.TryParse fails on null, so the result
    /// is a record with all members null rather than an exception. Text that is not a whole number,
    /// or is outside the int range, also gives null; for example "42" becomes 42, while "4.5"
    /// becomes null.
    /// </summary>
    public static Statistic Create(global::MyPhone.Notifications.QueueStatistics qs)
    {
        // Arguments are positional, so their order must match the primary constructor exactly. The
        // three time fields are read as whole seconds; for example "90" becomes a TimeSpan of 1
        // minute 30 seconds.
        return new Statistic(
            int.TryParse(qs?.CurCallsWaiting, out var icw) ? icw : null,
            int.TryParse(qs?.CurCallsPolling, out var icp) ? icp : null,
            int.TryParse(qs?.CurCallsRepolling, out var icr) ? icr : null,
            int.TryParse(qs?.CurCallsServicing, out var ics) ? ics : null,
            int.TryParse(qs?.TotalCallsIn, out var itc) ? itc : null,
            int.TryParse(qs?.TotalCallsServiced, out var itcs) ? itcs : null,
            int.TryParse(qs?.TotalCallsDroppedInWait, out var itcdiw) ? itcdiw : null,
            int.TryParse(qs?.TotalCallsDroppedInPoll, out var itcdip) ? itcdip : null,
            int.TryParse(qs?.TotalAgentsDialed, out var itad) ? itad : null,
            int.TryParse(qs?.TotalAgentsRefused, out var itar) ? itar : null,
            int.TryParse(qs?.TotalAgentCallsExpired, out var itace) ? itace : null,
            int.TryParse(qs?.TotalCallsReachedMaxTime, out var itcmt) ? itcmt : null,
            int.TryParse(qs?.TotalUserRequestedEnd, out var iture) ? iture : null,
            int.TryParse(qs?.TotalNoAgentsEnded, out var itnae) ? itnae : null,
            int.TryParse(qs?.TotalTransfersFailed, out var itt) ? itt : null,
            int.TryParse(qs?.TotalCallbacksRequested, out var itcr) ? itcr : null,
            int.TryParse(qs?.TotalCallbacksServiced, out var itcsc) ? itcsc : null,
            int.TryParse(qs?.TotalCallbacksFailed, out var itcf) ? itcf : null,
            int.TryParse(qs?.TotalWaitingTime, out var itwt) ? TimeSpan.FromSeconds(itwt) : null,
            int.TryParse(qs?.TotalServicingTime, out var itst) ? TimeSpan.FromSeconds(itst) : null,
            int.TryParse(qs?.LongestWaitingTime, out var llwt) ? TimeSpan.FromSeconds(llwt) : null,
            int.TryParse(qs?.TotalCallsEscalated, out var itce) ? itce : null,
            int.TryParse(qs?.TotalCallsAbandoned, out var itca) ? itca : null);
    }
}
