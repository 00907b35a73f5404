/*
 * Streams per-profile lists of LcDevice entries through GetDeviceCalls.
 */
using _talraNo.Data.Util;
using System;

namespace _talraNo.Telephony.Phones
{
    public interface IRemoteCallsSource
    {
        IObservable<ReadOnlyList<LcDevice>> GetDeviceCalls(string profileGuid);
    }
}
