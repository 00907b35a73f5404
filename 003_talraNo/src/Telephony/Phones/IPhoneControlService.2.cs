using _talraNo.Data.Util;

namespace _talraNo.Telephony.Phones;

public interface IPhoneControlService
{
    IObservable<ReadOnlyList<PhoneDevice>> CreatePhonesStream(string profileGuid);
    /// <summary>
    /// Places a call from a phone device and emits an int result.
    /// </summary>
    IObservable<int> CreateRemoteCall(string profileGuid, string number, string contact);
}
