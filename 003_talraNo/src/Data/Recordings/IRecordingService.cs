/*
 * Recording access per profile GUID: paged listing, transcriptions, playback requests, deletion,
 * and record toggling for a live connection, plus permission streams.
 */
using System.Reactive;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Telephony;

namespace _talraNo.Data.Recordings;

public interface IRecordingService
{
    /// <summary>
    /// Paging uses offset and pageSize, filtered by recording type and searchText.
    /// </summary>
    IObservable<OperationResult<RecordingsRequestResult>> GetPage(string profileGuid, RecordingType recordingType,
        string searchText, int offset, int pageSize);

    IObservable<OperationResult<string>> GetTranscription(string profileGuid, int id);

    IObservable<bool> CanControlRecordingStream(string profileGuid);

    IObservable<Unit> ToggleRecordState(string profileGuid, LocConnection lc);

    IObservable<bool> HasAccessToRecordingsList(string profileGuid);

    IObservable<OperationResult> RequestPlayback(string profileGuid, int id);

    IObservable<OperationResult> Delete(RecordingProfileInfo profileInfo, int id);
}
