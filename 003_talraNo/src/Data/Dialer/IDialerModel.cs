namespace _talraNo.Data.Dialer;

using System;
using System.Collections.Generic;
using System.Reactive;
using _talraNo.Data.Contacts;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;

/// <summary>
/// Dialer model.
/// </summary>
public interface IDialerModel
{
    /// <summary>
    /// Indicates the ability to make calls.
    /// </summary>
    IObservable<bool> CanMakeCallsStream { get; }

    IObservable<IEnumerable<CallItem>> CallsItemsStream { get; }
    IObservable<ICall> SelectedCallStream { get; }

    void SelectCall(string callId);

    /// <summary>
    /// name and attachedData are optional and default to null.
    /// </summary>
    void MakeCall(string number, string? name = null, ICallAttachedData attachedData = null);
    void MakeVoicemailCall(string extensionNumber, string name = "");
    void AnswerCall(string callId);
    void DeclineCall(string callId);
    void DivertCall(string callId);
    /// <summary>
    /// Drops (declines) the selected call, otherwise the first listed one, as an observable a command runs.
    /// </summary>
    IObservable<Unit> DropCall();

    /// <summary>
    /// Returns an observable, unlike the void call actions, so a failure can surface as OnError.
    /// </summary>
    IObservable<Unit> PerformAttendedTransfer(string number);
    void SetInput(string input);
    IObservable<Unit> SetDialerAction(DialerAction action);

    void SendDtmf(char code);

    IObservable<DialerState> StateStream { get; }
    void CommitDialpadAction();
    /// <summary>
    /// Parameters are capitalized, so named arguments must be written Number: and Name:.
    /// </summary>
    void MakeBlfCall(string Number, string Name);
    void LoadNumber();
    void Redial();

    IObservable<string> ErrorsStream { get; }
        IObservable<ReadOnlyList<PhoneDeviceItem>> PhoneDeviceItems { get; }
}
