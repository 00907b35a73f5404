/*
 * Holds a call history request's outcome as a loaded-record count and an immutable record list,
 * which nothing forces to match in length.
 */
using System.Collections.Immutable;

namespace _talraNo.Data.CallHistory;

public record CallHistoryRequestResult(int LoadedRecords, ImmutableList<CallHistoryRecord> Records)
{
    public int LoadedRecords { get; init; } = LoadedRecords;

    public ImmutableList<CallHistoryRecord> Records { get; init; } = Records;

    /// <summary>
    /// A zero count with the shared empty list.
    /// </summary>
    public static CallHistoryRequestResult Empty() => new(0, ImmutableList<CallHistoryRecord>.Empty);
}
