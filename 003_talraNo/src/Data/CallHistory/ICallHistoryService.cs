using System.Reactive;

namespace _talraNo.Data.CallHistory;

public enum CallHistoryRecordType 
{
    Any,
    Missed,
    Received,
    Outgoing
}

/// <summary>
/// Every call takes a profile guid, so history and missed counts are kept apart for each profile.
/// </summary>
public interface ICallHistoryService
{
    /// <summary>
    /// Offset and page size drive paging; the search text narrows the records returned.
    /// </summary>
    IObservable<CallHistoryRequestResult> GetPage(string profileGuid, string searchText, int offset, int pageSize);
    IObservable<int> GetMissedCallsCounterStream(string profileGuid);
    /// <summary>
    /// Resetting is a separate call, so reading the counter stream alone never clears it.
    /// </summary>
    IObservable<Unit> ResetMissedCallsCounter(string profileGuid);
    IObservable<Unit> Delete(string profileGuid, int recId);
    IObservable<Unit> DeleteAll(string profileGuid);
}
