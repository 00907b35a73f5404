/*
 * Session manager: activity flag, reconnect trigger, state stream, and a per-profile session that
 * may be null.
 */
namespace _talraNo.Data.Network.MyPhone;

using System;

public interface IMyPhoneManager
{
    void SetActivityState(bool active);
    void TriggerReconnectAttempt();
    IObservable<MyPhoneManagerState> StateStream { get; }
    IObservable<IMyPhoneSession?> GetSession(string profileGuid);
}
