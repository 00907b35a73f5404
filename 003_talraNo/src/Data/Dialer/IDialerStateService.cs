/*
 * Creates the DialerState stream; SetInput and SetDialerAction return nothing, so callers see
 * their effect through that stream.
 */
namespace _talraNo.Data.Dialer;

using System;
using System.Reactive.Disposables;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentication;
using _talraNo.Data.Util;
using _talraNo.Telephony;

public interface IDialerStateService
{
    IObservable<DialerState> CreateDialerStateStream();

    void SetInput(string input);
    void SetDialerAction(DialerAction action);
}
