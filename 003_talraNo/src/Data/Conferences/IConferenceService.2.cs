using System.Reactive;
using _talraNo.Data.Util;
using _talraNo.Telephony.LocConnection;

namespace _talraNo.Data.Conferences;

public interface IConferenceService
{
    /// <summary>
    /// Conferences are listed for each profile.
    /// </summary>
    IObservable<ReadOnlyList<Conference>> GetConferencesStream(string profileGuid);
    IObservable<string> GetName(string profileGuid, Telephony.LocConnection.Conference conf);
    /// <summary>
    /// Takes any number of connection ids through params; the flag picks conference or private
    /// mode.
    /// </summary>
    IObservable<Unit> CreatePrivateConf(string profileGuid, bool isConference, params int[] lcIds);
}
