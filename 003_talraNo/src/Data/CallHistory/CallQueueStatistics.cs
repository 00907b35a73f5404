/*
 * Declares the update and reset messages for an abandoned-call counter, each carrying a new count,
 * plus a record pairing an accumulated count with missed calls.
 */
namespace _talraNo.Data.CallHistory;


internal interface IAbandonedCallsCounter
{
    public sealed record UpdateAbandonedCallsCounter(int NewCallsCount) : IAbandonedCallsCounter;
    public sealed record ResetAbandonedCallsCounter(int NewCallsCount) : IAbandonedCallsCounter;
}


public record AbandonedQCallsAccumulator(int AccCount, int MissedCalls);
