/*
 * Dialer model contract: state, call list, selected call, errors, phone devices and whether calls
 * can be made all arrive as observable streams. Commands such as MakeCall, AnswerCall or SendDtmf
 * are void and act by call id or current input, so callers see their effects only through those
 * streams.
 */
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using _talraNo.Data.Util;

namespace _talraNo.Data.Dialer;

public interface IDialerModel
{
    IObservable<bool> CanMakeCallsStream { get; }
    IObservable<IEnumerable<CallItem>> CallsItemsStream { get; }
    IObservable<ICall?> SelectedCallStream { get; }
    void SelectCall(string callId);
    void MakeCall(string number, string? name = null, ICallAttachedData? attachedData = null);
    void MakeVoicemailCall(string extensionNumber, string name = "");
    void AnswerCall(string callId);
    void DeclineCall(string callId);
    void DivertCall(string callId);
    void SetInput(string input);
    void SetDialerAction(DialerAction action);
    void SendDtmf(char code);
    IObservable<DialerState> StateStream { get; }
    void CommitDialpadAction();
    void MakeBlfCall(string Number, string Name);
    void LoadNumber();
    void Redial();
    IObservable<string> ErrorsStream { get; }
    IObservable<ReadOnlyList<PhoneDeviceItem>> PhoneDeviceItems { get; }
}
