/*
 * Per-profile voicemail operations: a record change-set stream, voicemail number lookup, batch
 * deletion by id, playback requests, heard marking, and a new-count stream.
 */
using System.Collections.Immutable;
using System.Reactive;
using DynamicData;

namespace _talraNo.Data.Voicemail;

public interface IVoicemailService
{
    IObservable<IChangeSet<VoicemailRecord, int>> CreateVMailRecordStream(string profileGuid);

    IObservable<string> GetVoicemailNumber(string profileGuid, string extension);

    IObservable<Unit> DeleteVoicemails(string profileGuid, ImmutableList<int> voicemailRecordIds);

    IObservable<Unit> RequestPlayVoiceMail(string profileGuid, int voicemailId);

    /// <summary>
    /// isHeard lets a single call mark a voicemail either heard or unheard.
    /// </summary>
    IObservable<Unit> MarkAsHeard(string profileGuid, int voicemailId, bool isHeard);

    IObservable<int> CreateNewVoiceMailCountStream(string profileGuid);
}
