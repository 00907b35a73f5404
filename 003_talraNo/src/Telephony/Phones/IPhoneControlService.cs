/*
 * Per-profile phone access: a stream of phone device lists, and a remote call request that yields
 * an int.
 */
using _talraNo.Data.Util;
using System;

namespace _talraNo.Telephony.Phones
{
    public interface IPhoneControlService
    {
        IObservable<ReadOnlyList<PhoneDevice>> CreatePhonesStream(string profileGuid);

        IObservable<int> CreateRemoteCall(string profileGuid, string  number, string contact);
    }
}
