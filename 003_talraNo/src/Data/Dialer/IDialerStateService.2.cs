namespace _talraNo.Data.Dialer;

public interface IDialerStateService
{
    /// <summary>
    /// Each call builds a new stream.
    /// </summary>
    IObservable<DialerState> CreateDialerStateStream();
    void SetInput(string input);
    void SetDialerAction(DialerAction action);
}
