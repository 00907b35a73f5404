using System.Collections.Immutable;

namespace _talraNo.Data.Voicemail;

public interface IVoicemailService
{
    IObservable<ImmutableList<VoicemailRecord>> GetVoicemailsStream(string profileGuid, string searchText);

    IObservable<string> GetVoicemailNumber(string profileGuid, string extension);

    /// <summary>
    /// Deletes several records in one call.
    /// </summary>
    IObservable<Unit> DeleteVoicemails(string profileGuid, ImmutableList<int> voicemailRecordIds);

    IObservable<Unit> RequestPlayVoiceMail(string profileGuid, int voicemailId);

    /// <summary>
    /// isHeard is a bool, so the same call can also mark a voicemail as unheard.
    /// </summary>
    IObservable<Unit> MarkAsHeard(string profileGuid, int voicemailId, bool isHeard);
}
