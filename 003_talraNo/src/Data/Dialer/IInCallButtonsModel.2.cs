namespace _talraNo.Data.Dialer;

public interface IInCallButtonsModel
{
    IObservable<InCallButtonsState> ButtonsStateStream { get; }
    /// <summary>
    /// One entry point for all in-call actions listed in InCallAction.
    /// </summary>
    void PerformAction(InCallAction action);
}
