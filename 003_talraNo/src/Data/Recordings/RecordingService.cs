/*
 * Wraps phone-system requests for call recordings in observables: paged listing, transcriptions,
 * recording control on a live connection, playback, deletion and permission flags. GetPage chains
 * the list response with the user's own extension info and the contact service, so a page is
 * emitted only after every participant of every recording is resolved. The permission streams
 * follow the current session or extension info and emit only when the flag changes.
 */
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Contacts;
using _talraNo.Data.FileManager;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Telephony;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;

namespace _talraNo.Data.Recordings;

public interface IRecordingService
{
    IObservable<OperationResult<RecordingsRequestResult>> GetPage(string profileGuid, RecordingType recordingType,
        string? searchText, int offset, int pageSize);

    IObservable<OperationResult<string>> GetTranscription(string profileGuid, int id);

    IObservable<bool> CanControlRecordingStream(string profileGuid);

    IObservable<Unit> ToggleRecordState(string profileGuid, LocConnection lc);

    IObservable<bool> HasAccessToRecordingsList(string profileGuid);

    IObservable<OperationResult> RequestPlayback(string profileGuid, int id);

    IObservable<OperationResult> Delete(RecordingProfileInfo profileInfo, int id);
}

public sealed class RecordingServiceImpl(
    IMyPhoneManager myPhone,
    IContactService contactService,
    IFileManager recordingFileManager,
    IPathProvider pathProvider
)
    : IRecordingService
{
    public IObservable<OperationResult<RecordingsRequestResult>> GetPage(string profileGuid,
        RecordingType recordingType, string? searchText, int offset, int pageSize)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);

        // A null search becomes empty, so one string is sent both as transcription text and as all
        // three participant filter fields.
        var search = searchText ?? string.Empty;

        // PersonalOnly is true only for RecordingType.Personal; any other type leaves it false.
        var recordingsRequest = new RequestGetRecordings
        {
            Transcription = search,
            Offset = offset,
            Limit = pageSize,
            PersonalOnly = recordingType == RecordingType.Personal,
            Filter = new ParticipantFilter { CallerId = search, DidNumber = search, DNName = search }
        };

        return myPhone.Request(profileGuid, recordingsRequest.ToGm())
            .SwitchMap(gm => myPhone.MyInfoOrError(profileGuid)
                .SwitchMap(myInfo =>
                {
                    // Each recording becomes one observable of its converted participants, and Zip
                    // waits until all of them emit, so with three recordings the page appears once
                    // the third one's contacts are resolved, in the original order.
                    if (!gm.ResponseRecordings.Records.IsEmpty())
                        return gm.ResponseRecordings.Records
                            .Select(recording => ConvertRecordingParticipants(
                                    profileGuid,
                                    recording.Participants.Where(p => IsNotCurrentUser(myInfo, p)).ToArray()
                                )
                                .Select(participants => MapToRecordingRecord(recording, participants.ToArray()))
                            )
                            .Zip()
                            .Select(records => new RecordingsRequestResult(
                                gm.ResponseRecordings.Records.Count,
                                records.ToReadOnlyList()
                            ));
                    // An empty response skips the contact lookups and yields a zero count with an
                    // empty list.
                    return Observable.Return(new RecordingsRequestResult(0, ReadOnlyList<RecordingRecord>.Empty));
                })
            )
            .ToOperationResultWithValue();
    }

    public IObservable<OperationResult<string>> GetTranscription(string profileGuid, int id)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);

        var recordingsRequest = new RequestGetTranscription { Id = id };

        return myPhone.Request(profileGuid, recordingsRequest.ToGm())
            .Select(gm => gm.TranscriptionResponse.Transcription)
            .ToOperationResultWithValue();
    }

    /// <summary>
    /// A missing session maps to false; otherwise the value follows AllowControlOwnRecordings, and
    /// SwitchMap drops the old session's stream when the session changes.
    /// </summary>
    public IObservable<bool> CanControlRecordingStream(string profileGuid) =>
        myPhone.ConnectedSessionOrNullStream(profileGuid)
            .SwitchMap(session => session == null ? Observable.Return(false) : session.State.MyInfoStream
                .Select(myInfo => myInfo.AllowControlOwnRecordings)
            )
            .DistinctUntilChanged();

    /// <summary>
    /// Reads one session and one extension info snapshot, so each subscription sends a single
    /// control request instead of following later changes.
    /// </summary>
    public IObservable<Unit> ToggleRecordState(string profileGuid, LocConnection lc) =>
        myPhone.GetSession(profileGuid).Take(1)
            .SwitchMap(session =>
            {
                // Without a session there is nothing to send the request through.
                if (session == null) throw new NotConnectedException("not connected");
                return session.State.MyInfoStream.Take(1)
                    .SwitchMap(myInfo =>
                    {
                        // The action comes from the connection's current state: Off starts, On
                        // pauses, Paused resumes; any other value throws.
                        var recAction = lc.RecStatus switch
                        {
                            LocConnection.RecordingStatus.Off => RecordingAction.Start,
                            LocConnection.RecordingStatus.On => RecordingAction.Pause,
                            LocConnection.RecordingStatus.Paused => RecordingAction.Resume,
                            _ => throw new Exception("Unknown recording status")
                        };

                        // The user's own number is the folder, and the request counts as local
                        // only when the connection owner's number equals it.
                        var req = new RequestControlCallRecording
                        {
                            LocalConnectionId = lc.Id,
                            Folder = myInfo.Number,
                            IsLocal = lc.Owner.Number == myInfo.Number,
                            RecAction = recAction
                        };

                        return session.PerformRequest(req.ToGm()).SelectUnit();
                    });
            });

    public IObservable<bool> HasAccessToRecordingsList(string profileGuid) =>
        myPhone.MyInfoOrNullStream(profileGuid)
            .Select(myInfo => myInfo?.CanSeeRecordings ?? false)
            .DistinctUntilChanged();

    public IObservable<OperationResult> RequestPlayback(string profileGuid, int id)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);

        var req = new RequestPlayRecording { Id = id };

        return myPhone.Request(profileGuid, req.ToGm()).ToOperationResult();
    }

    public IObservable<OperationResult> Delete(RecordingProfileInfo profileInfo, int id)
    {
        ArgumentNullException.ThrowIfNull(profileInfo);

        var req = new RequestDeleteRecording { Id = id, Delete = true };
        // The local file for the same profile and id is removed only after the server request
        // emits; if that request fails, SwitchMap never reaches the file deletion.
        return myPhone.Request(profileInfo.Guid, req.ToGm())
            .SwitchMap(_ => recordingFileManager.Delete(RecordingDownloadRequest.Create(profileInfo, id, pathProvider)))
            .ToOperationResult();
    }

    /// <summary>
    /// An empty collection returns one empty list directly rather than going through Zip. Otherwise
    /// a participant with a caller contact is converted by the contact service, first result only,
    /// one without gets a null contact, and Zip gathers them in input order.
    /// </summary>
    private IObservable<IList<RecordingParticipantRecord>> ConvertRecordingParticipants(string profileGuid,
        IReadOnlyCollection<RecordingParticipant> recordingParticipants) =>
        recordingParticipants.Count == 0
            ? Observable.Return<IList<RecordingParticipantRecord>>([])
            : recordingParticipants
                .Select(participant => (participant.CallerContact == null
                        ? Observable.Return<_talraNo.Data.Contacts.Contact?>(null)
                        : contactService.Convert(profileGuid, participant.CallerContact).Take(1)
                    ).Select(contact => new RecordingParticipantRecord(
                        participant.Dn, participant.DNName, participant.DNType, participant.CallerId, contact
                    ))
                )
                .Zip();

    /// <summary>
    /// Keeps a participant unless it is an extension whose Dn equals the user's number; with no
    /// extension info all are kept. With number 100, an extension with Dn 100 is dropped but an
    /// external one with Dn 100 stays.
    /// </summary>
    private static bool IsNotCurrentUser(MyExtensionInfo? myInfo, RecordingParticipant recordingParticipant) =>
        recordingParticipant.DNType != DnType.Extension
        || myInfo == null
        || recordingParticipant.Dn != myInfo.Number;

    /// <summary>
    /// An empty summary is stored as null; start and end times are converted to DateTime.
    /// </summary>
    private static RecordingRecord MapToRecordingRecord(
        RecordingData recording,
        IReadOnlyCollection<RecordingParticipantRecord> recordingParticipants
    ) => new(
        recording.Id,
        recording.StartTime.ToDateTime(),
        recording.EndTime.ToDateTime(),
        recording.Summary.IsNullOrEmpty() ? null : recording.Summary,
        recording.IsArchived,
        recording.CanDelete,
        recording.HasTranscription,
        recordingParticipants.ToReadOnlyList()
    );
}

public sealed record RecordingsRequestResult(int TotalCount, ReadOnlyList<RecordingRecord> Records);
