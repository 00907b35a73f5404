using _talraNo.Telephony;

namespace _talraNo.Data.Dialer;

public interface ICallSelector
{
    /// <summary>
    /// Changed through Select and SelectNext.
    /// </summary>
    IObservable<ICall> SelectedCallStream { get; }
    void Select(string callId);
    void SelectNext();
}
