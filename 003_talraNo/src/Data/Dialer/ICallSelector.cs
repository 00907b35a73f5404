/*
 * The selected call as a stream, changed by call id or by SelectNext.
 */
namespace _talraNo.Data.Dialer;

using System;
using _talraNo.Telephony;

public interface ICallSelector
{
    IObservable<ICall> SelectedCallStream { get; }
    void Select(string callId);
    void SelectNext();
}
