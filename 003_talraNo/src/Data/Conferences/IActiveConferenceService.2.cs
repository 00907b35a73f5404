using System;
using System.Reactive;

namespace _talraNo.Data.Conferences
{
    /// <summary>
    /// Every call takes the profile and conference PIN; each operation completes as an observable
    /// of Unit.
    /// </summary>
    public interface IActiveConferenceService
    {
        IObservable<Unit> AddParticipant(string profileGuid, ConferencePin pin, string phoneNumber);
        IObservable<Unit> DropParticipant(string profileGuid, ConferencePin pin, ConfParticipantId confPartId);
        IObservable<Unit> FinishConf(string profileGuid, ConferencePin pin, bool deleteSchedule);
        /// <summary>
        /// The mute flag selects muting or unmuting the same participant.
        /// </summary>
        IObservable<Unit> MuteParticipant(string profileGuid, ConferencePin pin, ConfParticipantId confPartId, bool mute);
    }
}
