using _talraNo.Data.Contacts;
using System.Reactive.Subjects;

namespace _talraNo.Telephony;

public record AddedCallContact(string CallId, Contact Contact);

public class CallInfoRefresherImpl : ICallInfoRefresher
{
    /// <summary>
    /// Hot subject: subscribers get only contacts sent after they subscribe.
    /// </summary>
    private readonly Subject<AddedCallContact> _subj = new();
    public IObservable<AddedCallContact> RefreshStream => _subj;

    public void Next(AddedCallContact addCallContact)
    {
        _subj.OnNext(addCallContact);
    }
}
