/*
 * Resolves one number, or many at once, to contacts for a profile; the batch result is keyed by
 * string.
 */
namespace _talraNo.Data.Contacts;

public interface IContactResolver
{
    IObservable<Contact> ResolveNumber(string profileGuid, string number, bool crm = false, bool searchPersonal = true);
    IObservable<IReadOnlyDictionary<string, Contact>> ResolveNumbers(string profileGuid, IEnumerable<string> numbers);
}
