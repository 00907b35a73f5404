/*
 * Resolves email addresses and phone numbers to contacts for a profile and keeps every result in
 * one in-memory cache keyed by profile, value and lookup flags. Single emails go through a paged
 * contact search filtered to an exact, case-insensitive email match, and single numbers go through
 * an exact-match call. For a set of numbers the path depends on the connected session: without
 * batch support each number is looked up on its own, otherwise cached hits are split from misses
 * and the misses go out in one batch request. Results are delivered on the caller's scheduler or,
 * when none is given, on the main scheduler. The cache is emptied whenever a refresh fires, the
 * session reports contact updates, or the session goes away.
 */
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using MyPhone.Notifications;
using Serilog;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace _talraNo.Data.Contacts
{
    public class ContactResolverImpl : IContactResolver
    {
        /// <summary>
        /// Options for email lookups: every source and search scope is included, and only contacts
        /// that have an email are matched, searching by the email field.
        /// </summary>
        private static readonly LookupOptions _emailLookupOptions = new LookupOptions(
            IncludeExtensions: true,
            SearchAtBridgedServers: true,
            SearchPersonal: true,
            SearchCompany: true,
            Source3CX: true,
            SourceSyncCrm: true,
            SourceMicrosoft365: true,
            SourceGoogle: true,
            MustHaveMobile: false,
            MustHaveEmail: true,
            SearchGroup: true,
            SearchBy: LookupOptions.SearchFields.Email,
            NumberType.None);
        private readonly IMyPhoneManager _myPhoneManager;
        private readonly IContactService _contactService;
        private readonly IProfileRegistry _profileRegistry;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IAsserts _asserts;
        private readonly ILogger _log;

        /// <summary>
        /// Built once around the main scheduler and reused whenever a caller passes no scheduler.
        /// </summary>
        private readonly TaskObservationOptions _observationOptions;
        
        /// <summary>
        /// Holds both email and number results, so entries from different methods can share a key
        /// when the flags match.
        /// </summary>
        private readonly MemCache<Contact> _cache = new MemCache<Contact>("ContactResolverCache");

        public ContactResolverImpl(
            IMyPhoneManager myPhoneManager,
            IContactService contactService,
            IProfileRegistry profileRegistry,
            ILoggerFactory loggerFactory,
            ISchedulerProvider schedulerProvider,
            ICallInfoRefresher callInfoRefresher,
            IAsserts asserts)
        {
            _log = loggerFactory.Get<ContactResolverImpl>();
            _myPhoneManager = myPhoneManager;
            _contactService = contactService;
            _profileRegistry = profileRegistry;
            _schedulerProvider = schedulerProvider;
            _asserts = asserts;
            _observationOptions = new TaskObservationOptions(schedulerProvider.Main, true);
            
            // Each refresh, each contact update from the current session, and each loss of the
            // session clears the cache. SwitchMap drops the previous session's update stream when
            // the session changes.
            callInfoRefresher.RefreshStream
                .SelectUnit()
                .Merge(_profileRegistry
                    .ConnectedSessionOrNullStream(_myPhoneManager)
                    .SwitchMap(session =>
                    {
                        // Without a connected session a single value is emitted, so the cache is
                        // also cleared when the session disappears.
                        if (session == null)
                        {
                            return Observable.Return(Unit.Default);
                        }

                        return session.State
                            .ContactUpdateStream
                            .Select(_ => Unit.Default);
                    }))
                .Subscribe(_ =>
                {
                    _log.Debug("Clear ContactResolverCache cache");
                    _cache.Clear();
                });
        }

        /// <param name="scheduler">Scheduler to use or null to use main thread</param>
        public IObservable<Contact?> ResolveEmail(string profileGuid, string email, IScheduler? scheduler)
        {
            // An empty email resolves to null at once, without a search or cache access, and is
            // still delivered on the requested or main scheduler.
            if (string.IsNullOrEmpty(email))
            {
                return Observable.Return<Contact?>(null, scheduler ?? _schedulerProvider.Main);
            }

            // Deferred so the cache key and search request are built anew for each subscription.
            return Observable.Defer(() =>
            {
                var cacheKey = GetCacheKey(email, profileGuid);
                // Only one result is requested. TakeUntil passes through the first non-null match
                // and then completes. Awaiting an observable yields its last element, so the value
                // stored is that match, or null if the final emitted page had none.
                var searchRequest = _contactService
                    .GetSearchPage(profileGuid, email, count: 1, ContactsSortOrder.NoSorting, _emailLookupOptions, _log)
                    .Select(contacts =>
                    {
                        // Getting first exact match for the email.
                        // Not sure if this is even nessesary as email field will be marked as `Same`
                        return contacts.FirstOrDefault(contact => contact.CommunicationItems.Any(ci =>
                            ci.Type == CommunicationType.Email &&
                            ci.Value.EqualsIgnoreCase(email)));
                    })
                    .TakeUntil(contact => contact != null);

                // Getting first non-null result
                return Observable.FromAsync(
                    () => _cache.GetOrSetValueAsync(cacheKey, async _ => await searchRequest.GetAwaiter(), true, CancellationToken.None),
                    GetObservationOptions(scheduler));
            })
            .Do(_ =>
            {
                // With no scheduler given, results must arrive on the main thread, and this checks
                // it for each emitted value.
                if (scheduler == null)
                {
                    _asserts.AssertMainThread();
                }
            });
        }

        /// <param name="scheduler">Scheduler to use or null to use main thread</param>
        public IObservable<IReadOnlyDictionary<string, Contact?>> ResolveEmails(string profileGuid, IEnumerable<string> emails, IScheduler? scheduler)
        {
            // An empty input returns an empty dictionary right away, without any scheduler.
            if (emails.None())
            {
                return Observable.Return(ReadOnlyDictionary<string, Contact?>.Empty);
            }

            // Distinct is case-sensitive, so each key appears once in the dictionary, but emails
            // differing only in case are resolved and cached separately. Zip waits for one result
            // from every lookup and emits them as one list.
            return emails
                .Distinct()
                .Select(email =>
                    ResolveEmail(profileGuid, email, scheduler)
                        .Select(contact => KeyValuePair.Create(email, contact)))
                .Zip()
                .Select(kvList => kvList.ToImmutableDictionary());
        }

        /// <summary>
        /// Unlike the batch paths, the crm and personal-search flags chosen by the caller go into
        /// the cache key.
        /// </summary>
        public IObservable<Contact?> ResolveNumber(string profileGuid, string number, bool crm, bool searchPersonal, IScheduler? scheduler)
        {
            if (string.IsNullOrEmpty(number))
            {
                return Observable.Return<Contact?>(null, scheduler ?? _schedulerProvider.Main);
            }

            return Observable
                .FromAsync(() =>
                {
                    // The crm flag is part of the key, so CRM and non-CRM lookups for the same
                    // number are cached separately, and so are lookups without personal search.
                    var cacheKey = GetCacheKey(number, profileGuid, crm, searchPersonal);
                    return _cache.GetOrSetValueAsync(cacheKey, async _ =>
                        await _contactService.GetExactMatch(profileGuid, number, crm, searchPersonal), true, CancellationToken.None);
                }, GetObservationOptions(scheduler))
                .Do(_ =>
                {
                    if (scheduler == null)
                    {
                        _asserts.AssertMainThread();
                    }
                });
       }

        /// <summary>
        /// Resolution waits for a connected session for the profile and errors if it can't get one.
        /// A new session restarts the lookup through SwitchMap, so results can be emitted again.
        /// </summary>
        public IObservable<IReadOnlyDictionary<string, Contact?>> ResolveNumbers(string profileGuid, IEnumerable<string> numbers, IScheduler? scheduler)
        {
            return _myPhoneManager
                .ConnectedSessionOrErrorStream(profileGuid)
                .SwitchMap(session =>
                {
                    if (!session.Capabilities.BatchContacExactMatchSupport)
                    {
                        return ResolveNumbersV18(profileGuid, numbers, scheduler);
                    }
                    return ResolveNumbersV20(profileGuid, numbers, scheduler);
                });
        }

        /// <summary>
        /// Per-number path: every distinct number gets its own cached exact-match lookup with crm
        /// off and personal search on. This uses the same key ResolveNumber builds for those flags,
        /// so entries are shared.
        /// </summary>
        private IObservable<IReadOnlyDictionary<string, Contact?>> ResolveNumbersV18(string profileGuid, IEnumerable<string> numbers, IScheduler? scheduler)
        {
            return Observable
                .Defer<IReadOnlyDictionary<string, Contact?>>(() =>
                {
                    if (numbers.None())
                    {
                        return Observable.Return(ReadOnlyDictionary<string, Contact?>.Empty);
                    }

                    return numbers
                        .Distinct()
                        .Select(number => Observable
                            .FromAsync(() =>
                            {
                                var cacheKey = GetCacheKey(number, profileGuid);
                                return _cache.GetOrSetValueAsync(cacheKey,
                                    async _ => await _contactService.GetExactMatch(profileGuid, number, crm: false, searchPersonal: true), true, CancellationToken.None);
                            }, GetObservationOptions(scheduler))
                            .Select(contact => (number, contact)))
                        .Zip()
                        .Select(resolvedNumbers => resolvedNumbers.ToDictionary(x => x.number, x => x.contact));
                });
        }

        /// <summary>
        /// Batch path: cached numbers are answered directly, and only the rest are sent in one
        /// request whose results are matched to the request by position.
        /// </summary>
        private IObservable<IReadOnlyDictionary<string, Contact?>> ResolveNumbersV20(string profileGuid, IEnumerable<string> numbers, IScheduler? scheduler)
        {
            return Observable
                .Defer<IReadOnlyDictionary<string, Contact?>>(() =>
                {
                    // Reassigning the distinct sequence makes both the emptiness check and the
                    // loop below see each number once.
                    numbers = numbers.Distinct();
                    if (numbers.None())
                    {
                        return Observable.Return(ReadOnlyDictionary<string, Contact?>.Empty);
                    }
                    
                    // Both collections are created per subscription because of Defer, and the
                    // dictionary is filled from the cache first, then from the batch results.
                    var numbersToResolve = new List<string>();
                    var resolutionResults = new Dictionary<string, Contact?>();
                    foreach (var number in numbers)
                    {
                        var cacheKey = GetCacheKey(number, profileGuid);
                        if (_cache.TryGet(cacheKey, out var resolved))
                        {
                            resolutionResults[number] = resolved;
                        }
                        else
                        {
                            numbersToResolve.Add(number);
                        }
                    }

                    // The batch call is still made when every number was a cache hit;
                    // numbersToResolve is then empty and the response must be empty too.
                    return _contactService
                        .GetBatchExactMatch(profileGuid, numbersToResolve)
                        .ObserveOnIfNotNull(scheduler)
                        .Select(results =>
                        {
                            // Results are paired with numbers by index, so a length mismatch
                            // cannot be matched and is raised as an error on the stream.
                            if (results.Count != numbersToResolve.Count)
                            {
                                throw new Exception($"Request ({numbersToResolve.Count}) and response ({results.Count}) are not equal");
                            }
                            for (var i = 0; i < numbersToResolve.Count; i++)
                            {
                                var number = numbersToResolve[i];
                                var contact = results[i];
                                resolutionResults[number] = contact;
                                // Only non-null contacts are stored, so numbers with no match are
                                // sent again in the next batch.
                                if (contact != null)
                                {
                                    _cache.Set(GetCacheKey(number, profileGuid), contact);
                                }
                            
                            }
                            // The same dictionary holds both cached and fetched entries, one per
                            // distinct number.
                            return resolutionResults;
                        });
                })
                .SubscribeOnIfNotNull(scheduler);
        }

        /// <summary>
        /// The main-scheduler options are the shared instance from the constructor. A given
        /// scheduler gets a new instance on each call.
        /// </summary>
        private TaskObservationOptions GetObservationOptions(IScheduler? scheduler)
        {
            // if scheduler is null we want to observe and process results on main thread and this is default for now
            // if scheduler is defined, we want to observe AND process results on this thread
            if (scheduler != null)
            {
                return new TaskObservationOptions(scheduler, true);
            }
            return _observationOptions;
        }

        private static string GetCacheKey(string number, string profileGuid, bool crm = false, bool searchPersonal = true)
        {
            // Emails and numbers share one key space, and the flag is written as "True" or
            // "False". Example: profile "p1", number "123", crm false gives "p1-123-False", and
            // "p1-123-False-NoPersonal" without personal search.
            return searchPersonal ? $"{profileGuid}-{number}-{crm}" : $"{profileGuid}-{number}-{crm}-NoPersonal";
        }
    }
    /// <summary>
    /// Helpers that leave the source unchanged when no scheduler is given, so the batch path then
    /// runs and delivers on whatever thread the source uses.
    /// </summary>
    internal static class ObservableExtensions
    {
        public static IObservable<T> ObserveOnIfNotNull<T>(this IObservable<T> source, IScheduler? scheduler)
        {
            if (scheduler == null)
            {
                return source;
            }
            return source.ObserveOn(scheduler);
        }

        public static IObservable<T> SubscribeOnIfNotNull<T>(this IObservable<T> source, IScheduler? scheduler)
        {
            if (scheduler == null)
            {
                return source;
            }
            return source.SubscribeOn(scheduler);
        }
    }
}
