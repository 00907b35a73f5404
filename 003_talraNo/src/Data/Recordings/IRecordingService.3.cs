/*
 * Fetches, maps and controls call recordings through a per-profile phone-system manager, returning
 * every result as a reactive stream. GetPage sends a recordings request and reads the current
 * user's info. It then drops the user's own extension from each recording's participants and
 * resolves the rest to contacts. It emits one page only after every recording's conversion has
 * produced a value. The permission streams derive booleans from the user's info and suppress
 * repeated values. Delete asks the server first and removes the local file only after the server
 * responds.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using System.Linq;
using _talraNo.Telephony;

namespace _talraNo.Data.Recordings;

/// <summary>
/// Service for recording operations
/// </summary>
public interface IRecordingService
{
    /// <summary>
    /// Gets a filtered page of recordings
    /// </summary>
    IObservable<OperationResult<RecordingsRequestResult>> GetPage(
        string profileGuid,
        RecordingType recordingType,
        string searchText,
        int offset,
        int pageSize);

    /// <summary>
    /// Checks whether user can record calls
    /// </summary>
    IObservable<bool> CanControlRecordingStream(string profileGuid);

    /// <summary>
    /// Toggles status of local connection record
    /// </summary>
    IObservable<System.Reactive.Unit> ToggleRecordState(string profileGuid, LocConnection lc);

    /// <summary>
    /// Checks whether user has availability to see recordings list
    /// </summary>
    IObservable<bool> HasAccessToRecordingsList(string profileGuid);

    /// <summary>
    /// Requests recording playback
    /// </summary>
    IObservable<OperationResult> RequestPlayback(string profileGuid, int id);

    /// <summary>
    /// Deletes recording
    /// </summary>
    IObservable<OperationResult> Delete(RecordingProfileInfo profileInfo, int id, DateTime startDate);
}

/// <summary>
/// Request result
/// </summary>
/// <param name="TotalCount">Amount of records in the returned page; the server doesn't provide the total count</param>
/// <param name="Records">List of recordings</param>
public sealed record RecordingsRequestResult(int TotalCount, ReadOnlyList<RecordingRecord> Records);

/// <summary>
/// Implementation of IRecordingService
/// </summary>
public sealed class RecordingServiceImpl : IRecordingService
{
    readonly IMyPhoneManager _myPhone;
    readonly IContactService _contactService;
    private readonly IRecordingFileManager _recordingFileManager;

    public RecordingServiceImpl(
        IMyPhoneManager myPhone,
        IContactService contactService,
        IRecordingFileManager recordingFileManager)
    {
        _myPhone = myPhone;
        _contactService = contactService;
        _recordingFileManager = recordingFileManager;
    }

    public IObservable<OperationResult<RecordingsRequestResult>> GetPage(
        string profileGuid,
        RecordingType recordingType,
        string searchText,
        int offset,
        int pageSize)
    {
        // profileGuid must be non-null, while a null searchText is accepted and treated as empty.
        ArgumentNullException.ThrowIfNull(profileGuid);
        
        // The same search text fills the transcription field and all three participant filter
        // fields of the request.
        var text = searchText ?? string.Empty;

        var getRecordingsRequest = new RequestGetRecordings
        {
            Transcription = text,
            Offset = offset,
            Limit = pageSize,
            PersonalOnly = recordingType == RecordingType.Personal,
            Filter = new ParticipantFilter
            {
                CallerId = text,
                DidNumber = text,
                DNName = text
            }
        };

        // SwitchMap means that if the request emits again, the unfinished mapping of the earlier
        // response is dropped in favour of the newer one.
        return _myPhone
            .Request(profileGuid, getRecordingsRequest.ToGm())
            .SwitchMap(gm =>
            {
                // The user's info is needed so the user's own extension can be filtered out of
                // each recording's participants.
                return _myPhone.MyInfoOrError(profileGuid)
                    .SwitchMap(myInfo =>
                    {
                        // An empty record list returns a zero-count, empty page directly, without
                        // calling the contact service.
                        if (!gm.ResponseRecordings.Records.IsEmpty())
                        {
                            return gm.ResponseRecordings.Records
                                .Select(recording =>
                                {
                                    // Keeps only participants that IsNotCurrentUser accepts.
                                    var recordingParticipants = recording.Participants
                                        .Where(p => IsNotCurrentUser(myInfo, p))
                                        .ToArray();

                                    // Each recording yields one observable record, and Zip makes
                                    // the page wait for all of them. TotalCount is the number of
                                    // records in this response, so a 20-record page reports 20
                                    // even if the server holds more.
                                    return ConvertRecordingParticipants(profileGuid, recordingParticipants)
                                        .Select(participants => MapToRecordingRecord(recording,
                                            participants.ToArray()));
                                })
                                .Zip() // Waiting for all calls conversions to complete
                                .Select(records => new RecordingsRequestResult(
                                    gm.ResponseRecordings.Records.Count, 
                                    records.ToReadOnlyList()));
                        }

                        return Observable.Return(new RecordingsRequestResult(0, ReadOnlyList<RecordingRecord>.Empty));
                    });
            })
            .ToOperationResultWithValue();
    }

    /// <summary>
    /// Emits false while no session is connected; otherwise it follows AllowControlOwnRecordings on
    /// every info update. DistinctUntilChanged drops repeated values.
    /// </summary>
    public IObservable<bool> CanControlRecordingStream(string profileGuid)
    {
        return _myPhone.ConnectedSessionOrNullStream(profileGuid)
            .SwitchMap(session => session == null ? Observable.Return(false) : session.State.MyInfoStream.Select(myInfo => myInfo.AllowControlOwnRecordings))
            .DistinctUntilChanged();
    }

    /// <summary>
    /// Take(1) on both the session and the info makes this send a single request from the current
    /// snapshot rather than re-sending on later updates.
    /// </summary>
    public IObservable<System.Reactive.Unit> ToggleRecordState(string profileGuid, LocConnection lc)
    {
        return _myPhone.GetSession(profileGuid)
            .Take(1)
            .SwitchMap(session =>
            {
                if (session == null)
                {
                    // Throwing inside SwitchMap surfaces as an error on the returned observable,
                    // not as a synchronous exception.
                    throw new NotConnectedException("not connected", null);
                }
                
                return session.State.MyInfoStream
                    .Take(1)
                    .SwitchMap(myInfo =>
                    {
                        // Status maps to the next action: Off becomes Start, On becomes Pause and
                        // Paused becomes Resume; any other status errors the stream. IsLocal is
                        // true only when the connection owner's number equals the user's number.
                        var request = new RequestControlCallRecording
                        {
                            LocalConnectionId = lc.Id,
                            Folder = myInfo.Number,
                            IsLocal = lc.Owner.Number == myInfo.Number,
                            RecAction = lc.RecStatus switch
                            {
                                LocConnection.RecordingStatus.Off => RecordingAction.Start,
                                LocConnection.RecordingStatus.On => RecordingAction.Pause,
                                LocConnection.RecordingStatus.Paused => RecordingAction.Resume,
                                _ => throw new Exception("Unknown recording status")
                            }
                        };
                        
                        // The response payload is discarded, and only completion or error matters
                        // to callers.
                        return session.PerformRequest(request.ToGm())
                            .Select(_ => System.Reactive.Unit.Default);
                    });
            });
    }

    /// <summary>
    /// A null info yields false through the "== true" comparison, and repeated values are
    /// suppressed.
    /// </summary>
    public IObservable<bool> HasAccessToRecordingsList(string profileGuid)
    {
        return _myPhone.MyInfoOrNullStream(profileGuid)
            .Select(myInfo => myInfo?.CanSeeRecordings == true)
            .DistinctUntilChanged();
    }

    /// <summary>
    /// Only asks the server to play the recording, then reports success or failure as an
    /// OperationResult.
    /// </summary>
    public IObservable<OperationResult> RequestPlayback(string profileGuid, int id)
    {
        ArgumentNullException.ThrowIfNull(profileGuid);

        var request = new RequestPlayRecording { Id = id };
        return _myPhone
            .Request(profileGuid, request.ToGm())
            .ToOperationResult();
    }
    
    public IObservable<OperationResult> Delete(RecordingProfileInfo profileInfo, int id, DateTime startDate)
    {
        ArgumentNullException.ThrowIfNull(profileInfo);

        var request = new RequestDeleteRecording
        {
            Id = id,
            Delete = true
        };

        // The local file is deleted only after the server request emits, so a failed server delete
        // leaves the file in place. The profile, id and start date identify the file in the same
        // way as RecordingFileVm's status lookup.
        return _myPhone.Request(profileInfo.Guid, request.ToGm())
            .SwitchMap(_ =>
            {
                return _recordingFileManager.Delete(
                    new RecordingDownloadRequest(profileInfo, id, startDate));
            })
            .ToOperationResult();
    }
    
    /// <summary>
    /// Turns raw participants into records with resolved contacts, emitting a single list once all
    /// of them are converted.
    /// </summary>
    IObservable<IList<RecordingParticipantRecord>> ConvertRecordingParticipants(
        string profileGuid,
        IReadOnlyCollection<RecordingParticipant> recordingParticipants)
    {
        // An empty input emits an empty list at once, so the caller's page still gets a value for
        // recordings with no remaining participants.
        if (recordingParticipants.Count == 0)
        {
            return Observable.Return((IList<RecordingParticipantRecord>) new List<RecordingParticipantRecord>());
        }
        
        // A participant without CallerContact gets a null contact. Otherwise Take(1) keeps only
        // the first converted contact so each inner stream completes, letting the zipped list
        // emit.
        return recordingParticipants
            .Select(participant => (participant.CallerContact is null
                    ? Observable.Return((Contact?) null)
                    : _contactService.Convert(profileGuid, participant.CallerContact).Take(1))
                .Select(contact => new RecordingParticipantRecord(
                    participant.Dn,
                    participant.DNName,
                    participant.DNType,
                    participant.CallerId,
                    contact)))
            .Zip();
    }

    /// <summary>
    /// A participant is dropped only when it is an extension whose Dn equals the user's number. For
    /// a user numbered 101, an Extension participant with Dn 101 gives false, while a non-extension
    /// with Dn 101 is kept; a null info keeps everyone.
    /// </summary>
    static bool IsNotCurrentUser(MyExtensionInfo? myInfo, RecordingParticipant recordingParticipant)
    {
        return recordingParticipant.DNType != DnType.Extension ||
               myInfo == null ||
               recordingParticipant.Dn != myInfo.Number;
    }
        
    /// <summary>
    /// An empty or null transcription becomes null, so the record never carries an empty string.
    /// </summary>
    static RecordingRecord MapToRecordingRecord(
        MyPhone.Notifications.RecordingData recording,
        IReadOnlyCollection<RecordingParticipantRecord> recordingParticipants)
    {
        return new RecordingRecord(
            recording.Id,
            recording.StartTime.ToDateTime(),
            recording.EndTime.ToDateTime(),
            string.IsNullOrEmpty(recording.Transcription) ? null : recording.Transcription,
            recording.IsArchived,
            recording.CanDelete,
            recordingParticipants.ToReadOnlyList());
    }
}
