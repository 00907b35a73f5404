/*
 * Resolves phone numbers to contacts for a profile, with an in-memory cache in front of a contact
 * service. Single lookups and both bulk paths check the cache first and write each service result
 * back under keys built by GetCacheKey. Bulk resolution sends either one request per number or a
 * single batch request, chosen by a flag on the connected session's capabilities. The constructor
 * clears the cache when the profile registry's connected session goes null or that session reports
 * a contact update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;

namespace _talraNo.Data.Contacts;

public class ContactResolverImpl : IContactResolver
{
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly IContactService _contactService;
    private readonly IProfileRegistry _profileRegistry;
    /// <summary>
    /// Shared by the single-number path and both bulk paths; entries stay until the constructor's
    /// subscription clears the whole cache or MemCache itself drops them.
    /// </summary>
    private readonly MemCache<Contact> _cache = new("ContactResolverCache", byteLimit: 102400);

    public ContactResolverImpl(IMyPhoneManager myPhoneManager, IContactService contactService, IProfileRegistry profileRegistry)
    {
        _myPhoneManager = myPhoneManager;
        _contactService = contactService;
        _profileRegistry = profileRegistry;
        // SwitchMap follows only the latest session. A null session emits once, so the cache is
        // cleared right away. A live session clears it on every ContactUpdateStream event.
        _profileRegistry.ConnectedSessionOrNullStream(myPhoneManager)
            .SwitchMap(session => session == null ? Observable.Return(Unit.Default) : session.State.ContactUpdateStream.Select(_ => Unit.Default))
            .Subscribe(_ => { _cache.Clear(); });
    }

    public IObservable<Contact> ResolveNumber(string profileGuid, string number, bool crm, bool searchPersonal) =>
        Observable.Defer(() =>
        {
            // Lookups run inside Defer, so the cache is checked at subscription time rather than
            // when the observable is created. Lookups without personal search get their own key.
            var cacheKey = GetCacheKey(number, profileGuid, crm, searchPersonal);
            if (_cache.TryGet(cacheKey, out var res))
            {
                return Observable.Return(res);
            }

            // Do writes each emitted contact to the cache, so a later subscription with the same
            // key returns it without a service call; an error emits nothing, so nothing is cached.
            return _contactService.GetExactMatch(profileGuid, number, crm, searchPersonal)
                .Do(contact => { _cache.Add(cacheKey, contact); });
        });

    /// <summary>
    /// SwitchMap drops an in-flight resolution when the session stream emits again and restarts it
    /// with that session's capabilities.
    /// </summary>
    public IObservable<IReadOnlyDictionary<string, Contact>> ResolveNumbers(string profileGuid, IEnumerable<string> numbers) =>
        _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session =>
                !session.Capabilities.BatchContacExactMatchSupport
                    ? ResolveNumbersV18(profileGuid, numbers)
                    : ResolveNumbersV20(profileGuid, numbers));

    /// <summary>
    /// Chooses a path from the connected session in the same way as the overload above.
    /// </summary>
    public IObservable<IReadOnlyDictionary<string, Contact>> ResolveNumbers(string profileGuid, IMyPhoneSession session, IEnumerable<string> numbers) =>
        _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(connectedSession =>
                !connectedSession.Capabilities.BatchContacExactMatchSupport
                    ? ResolveNumbersV18(profileGuid, numbers)
                    : ResolveNumbersV20(profileGuid, numbers));

    private IObservable<IReadOnlyDictionary<string, Contact>> ResolveNumbersV18(string profileGuid, IEnumerable<string> numbers) =>
        Observable.Defer<IReadOnlyDictionary<string, Contact>>(() =>
        {
            if (numbers.None())
            {
                return Observable.Return(Empty);
            }

            // Distinct keeps ToDictionary from throwing on a repeated number: ["a","b","a"] gives
            // two lookups and a two-key dictionary. Zip waits until every per-number observable
            // has emitted before building the dictionary.
            return numbers
                .Distinct()
                .Select(number =>
                {
                    var cacheKey = GetCacheKey(number, profileGuid);
                    if (_cache.TryGet(cacheKey, out var cachedValue))
                    {
                        return Observable.Return((number, contact: cachedValue));
                    }

                    // searchPersonal: true matches the default key from GetCacheKey, so results
                    // stored here are found by later cache reads.
                    return _contactService.GetExactMatch(profileGuid, number, searchPersonal: true)
                        .Do(contact => { _cache.Add(cacheKey, contact); })
                        .Select(contact => (number, contact));
                })
                .Zip()
                .Select(resolvedNumbers => resolvedNumbers.ToDictionary(x => x.number, x => x.contact));
        });

    private IObservable<IReadOnlyDictionary<string, Contact>> ResolveNumbersV20(string profileGuid, IEnumerable<string> numbers) =>
        Observable.Defer<IReadOnlyDictionary<string, Contact>>(() =>
        {
            // Duplicates are removed before splitting, so a number lands in numbersToResolve at
            // most once.
            numbers = numbers.Distinct();
            if (numbers.None())
            {
                return Observable.Return(Empty);
            }

            var numbersToResolve = new List<string>();
            var resolutionResults = new Dictionary<string, Contact>();

            foreach (var number in numbers)
            {
                var cacheKey = GetCacheKey(number, profileGuid);
                if (_cache.TryGet(cacheKey, out var cachedValue))
                {
                    resolutionResults[number] = cachedValue!;
                }
                else
                {
                    numbersToResolve.Add(number);
                }
            }

            // Only uncached numbers are sent. With "1", "2", "3" and "2" cached, the request is
            // ["1","3"], and "2" already sits in resolutionResults.
            return _contactService.GetBatchExactMatch(profileGuid, numbersToResolve)
                .Select(results =>
                {
                    // Results are matched to numbers by position, so a count mismatch would attach
                    // contacts to the wrong numbers; the exception reaches the subscriber as an
                    // error.
                    if (results.Count != numbersToResolve.Count)
                    {
                        throw new Exception($"Request ({numbersToResolve.Count}) and response ({results.Count}) are not equal");
                    }

                    for (var i = 0; i < numbersToResolve.Count; i++)
                    {
                        var number = numbersToResolve[i];
                        var resolution = results[i];
                        resolutionResults[number] = resolution;
                        _cache.Add(GetCacheKey(number, profileGuid), resolution);
                    }

                    return resolutionResults;
                });
        });

    /// <summary>
    /// The key combines profile, number and the crm flag, so "p1", "555" and false give
    /// "p1-555-False". The bulk paths always use crm false and so share entries with non-CRM single
    /// lookups. Lookups without personal search add "-NoPersonal".
    /// </summary>
    private static string GetCacheKey(string number, string profileGuid, bool crm = false, bool searchPersonal = true) =>
        searchPersonal ? $"{profileGuid}-{number}-{crm}" : $"{profileGuid}-{number}-{crm}-NoPersonal";

    /// <summary>
    /// One shared read-only instance returned by both bulk paths when no numbers are given.
    /// </summary>
    private static readonly ReadOnlyDictionary<string, Contact> Empty = new(new Dictionary<string, Contact>());
}
