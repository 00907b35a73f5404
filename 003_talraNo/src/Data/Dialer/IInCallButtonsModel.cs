/*
 * Streams in-call button state and takes InCallAction commands.
 */
namespace _talraNo.Data.Dialer;

using System;

public interface IInCallButtonsModel
{
    IObservable<InCallButtonsState> ButtonsStateStream { get; }
    void PerformAction(InCallAction action);
}
