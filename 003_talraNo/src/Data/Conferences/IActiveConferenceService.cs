/*
 * Commands on a conference addressed by profile and ConferencePin: add by phone number, drop or
 * mute by ConfParticipantId, or finish with optional schedule deletion. Each returns a Unit
 * observable.
 */
namespace _talraNo.Data.Conferences;

using System;
using System.Reactive;

public interface IActiveConferenceService
{
    IObservable<Unit> AddParticipant(string profileGuid, ConferencePin pin, string phoneNumber);
    IObservable<Unit> DropParticipant(string profileGuid, ConferencePin pin, ConfParticipantId confPartId);
    IObservable<Unit> FinishConf(string profileGuid, ConferencePin pin, bool deleteSchedule);
    IObservable<Unit> MuteParticipant(string profileGuid, ConferencePin pin, ConfParticipantId confPartId, bool mute);
}
