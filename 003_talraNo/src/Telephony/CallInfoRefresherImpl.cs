/*
 * Relays contact-added notifications for calls: each Next pushes the record to current
 * RefreshStream subscribers, with no replay for later ones.
 */
using _talraNo.Data.Contacts;
using System.Reactive.Subjects;

namespace _talraNo.Telephony;

public record AddedCallContact(string CallId, Contact Contact);

public class CallInfoRefresherImpl : ICallInfoRefresher
{
	private readonly Subject<AddedCallContact> _subj = new();

	public IObservable<AddedCallContact> RefreshStream => _subj;

	public void Next(AddedCallContact addCallContact) => _subj.OnNext(addCallContact);
}
