/*
 * Finds contacts by email or number, either one at a time or as string-keyed dictionaries;
 * scheduler parameters default to null.
 */
namespace _talraNo.Data.Contacts;

using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;

public interface IContactResolver
{
    IObservable<Contact> ResolveEmail(string profileGuid, string email, IScheduler scheduler = null);
    IObservable<IReadOnlyDictionary<string,Contact>> ResolveEmails(string profileGuid, IEnumerable<string> emails, IScheduler scheduler = null);
    /// <summary>
    /// Only the single-number lookup has crm (default false) and searchPersonal (default true);
    /// ResolveNumbers takes neither.
    /// </summary>
    IObservable<Contact> ResolveNumber(string profileGuid, string number, bool crm = false, bool searchPersonal = true, IScheduler scheduler = null);
    IObservable<IReadOnlyDictionary<string, Contact>> ResolveNumbers(string profileGuid, IEnumerable<string> numbers, IScheduler scheduler = null);
}
