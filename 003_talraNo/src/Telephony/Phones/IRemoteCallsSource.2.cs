using _talraNo.Data.Util;

namespace _talraNo.Telephony.Phones;

public interface IRemoteCallsSource
{
    /// <summary>
    /// Emits read-only lists of LcDevice for the given profile.
    /// </summary>
    IObservable<ReadOnlyList<LcDevice>> GetDeviceCalls(string profileGuid);
}
