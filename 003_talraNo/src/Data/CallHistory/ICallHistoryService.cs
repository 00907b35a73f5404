/*
 * Declares record-type filters and the reactive contract for reading, counting and deleting a
 * profile's call history. Every member takes a profile GUID and returns an observable, so results
 * arrive asynchronously. GetPage pages by offset and page size, filtered by search text and record
 * type. Queue calls are updated and deleted by id plus queue number, while regular calls need only
 * an id.
 */
using System.Reactive;
using _talraNo.Data.Util.Wrappers;
using MyPhone.Notifications;

namespace _talraNo.Data.CallHistory;

public enum CallHistoryRecordType 
{
    Any,
    Missed,
    Received,
    Outgoing,
    Abandoned
}

public interface ICallHistoryService
{
    IObservable<OperationResult<CallHistoryRequestResult>> GetPage(string profileGuid, string searchText,
        CallHistoryRecordType type, int offset, int pageSize);
    IObservable<int> GetMissedCallsCounterStream(string profileGuid);
    IObservable<Unit> ResetMissedCallsCounter(string profileGuid);
    IObservable<OperationResult> UpdateQueueDealStatus(string profileGuid, int id, string queueNumber,
        QueueCallDealStatus dealStatus);
    IObservable<Unit> DeleteRegularCall(string profileGuid, int id);
    IObservable<Unit> DeleteQueueCall(string profileGuid, int id, string queueNumber);
    IObservable<Unit> DeleteAllRegularCalls(string profileGuid);
}
