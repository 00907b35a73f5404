/*
 * Declares a per-profile session stream and a switch for the app's activity state.
 */
using System.Collections.Immutable;

namespace _talraNo.Data.Network.MyPhone;

public interface IMyPhoneManager
{
    void SetActivityState(bool active);
    IObservable<IMyPhoneSession> GetSession(string profileGuid);
}
