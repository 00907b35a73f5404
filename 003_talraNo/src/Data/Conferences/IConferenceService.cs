/*
 * Conference data and actions per profile guid: conference and schedule streams, creation,
 * deletion, join numbers and participant additions. All are returned as observables keyed by
 * schedule id, pin or conference id.
 */
namespace _talraNo.Data.Conferences;

using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Util;
using DynamicData;

public interface IConferenceService
{
    IObservable<ReadOnlyList<Conference>> GetConferencesStream(string profileGuid);
    /// <summary>
    /// The full name keeps this telephony Conference apart from the unqualified Conference that
    /// other members return.
    /// </summary>
    IObservable<string> GetName(string profileGuid, _talraNo.Telephony.LocConnection.Conference conf);
    /// <summary>
    /// params lets callers list ids inline, and the signature also accepts none.
    /// </summary>
    IObservable<Unit> CreatePrivateConf(string profileGuid, bool isConference, params int[] lcIds);
    IObservable<Unit> DeleteConference(string profileGuid, ScheduleId scheduleId, ConferencePin pin, ConferenceId confId, ConfType type, bool isActive);
    IObservable<ResolvedConfSchedule> GetConferenceTemplate(string profileGuid, IEnumerable<string> numbers);
    IObservable<ConfSchedule> CreateConference(string profileGuid, CreateConfRequest request);
    IObservable<Conference> GetConferenceStream(string profileGuid, ConferenceId conferenceId);
    IObservable<bool> ServerCallsToParticipantsStream(string profileGuid);
    IObservable<ConfSchedule> GetScheduleStream(string profileGuid, ScheduleId scheduleId, ConferencePin pin);
    /// <summary>
    /// Uses the same keys as GetScheduleStream but yields a ResolvedConfSchedule, the type
    /// GetConferenceTemplate also returns.
    /// </summary>
    IObservable<ResolvedConfSchedule> GetResolvedScheduleStream(string profileGuid, ScheduleId scheduleId, ConferencePin pin);
    IObservable<string> GetNumberToJoin(string profileGuid, ConferencePin pin);
    IObservable<string> GetNumberToJoinPrivateConf(string profileGuid);
    /// <summary>
    /// wmId is nullable, so a schedule can be given without a WebMeetingId.
    /// </summary>
    IObservable<Unit> AddParticipantsToSchedule(
        string profileGuid,
        ScheduleId scheduleId,
        ConferencePin pin,
        WebMeetingId? wmId,
        IEnumerable<SelectedParticipant> communicationItems);
}
