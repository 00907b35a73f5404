/*
 * One core-level call: fixed identity and init data, observable state, info and signal level, and
 * commands such as hold, mute, DTMF, transfer and merge.
 */
namespace _talraNo.Telephony.Core;

public interface ICoreCall
{
    string Id { get; }
    Direction Direction { get; }
    string ProfileGuid { get; }
    CallInitData InitData { get; }

    IObservable<CallState> GetCallStateStream();
    IObservable<CoreCallInfo> GetCallInfoStream();
    void Hold();
    void Activate();
    void DivertToVoicemail();
    void Disconnect();

    void ToggleMute();
    void ToggleHold();
    void SendDtmf(char code);
    void Transfer(string number);
    void MergeWith(ICoreCall call);
    IObservable<SignalLevel> SignalLevelStream { get; }
}
