using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Telephony;

namespace _talraNo.Data.Recordings;

public interface IRecordingService
{
    IObservable<OperationResult<RecordingsRequestResult>> GetPage(string profileGuid, RecordingType recordingType,
        string searchText, int offset, int pageSize);
    IObservable<bool> CanControlRecordingStream(string profileGuid);
    IObservable<Unit> ToggleRecordState(string profileGuid, LocConnection lc);
    IObservable<bool> HasAccessToRecordingsList(string profileGuid);
    IObservable<OperationResult> RequestPlayback(string profileGuid, int id);
    /// <summary>
    /// Deleting needs startDate as well as the id, whereas RequestPlayback takes only the id.
    /// </summary>
    IObservable<OperationResult> Delete(RecordingProfileInfo profileInfo, int id, DateTime startDate);
}
