/*
 * Produces the contact list for the active profile as a DynamicData change-set stream, loading
 * pages from the PBX contact service or one search page from CRM. The active profile and its
 * connected session pick the source, and switching either drops the previous stream through
 * Switch. SetContext, NextPage and Reload feed subjects that RequestContactsStream combines with
 * the name-order stream. Each new combination restarts loading from page 0. Most pipelines are
 * moved onto _schedulerProvider.Single before their lambdas run.
 */
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Controls;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;
using DynamicData;
using Serilog;

namespace _talraNo.Data.Contacts;

public sealed class ContactListSource : IDisposable
{
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly IProfileRegistry _profileRegistry;
    private readonly INameFormatService _nameFormatService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IAsserts _asserts;
    private readonly IContactService _contactService;
    private readonly ILogger _log;
    private readonly IObservable<int> _chatPageStream;

    public IObservable<IChangeSet<Contact>> ContactsStream { get; }
    private readonly CompositeDisposable _subscriptions = new();
    /// <summary>
    /// Holds only the latest context and replays it, so a stream rebuilt after a profile or session
    /// change reuses it. No contacts load until SetContext has been called once, because
    /// CombineLatest waits for every source.
    /// </summary>
    private readonly ReplaySubject<ContactListContext> _contextStream = new(1);
    private readonly Subject<double> _loadMore = new();
    private readonly Subject<Unit> _reload = new();

    public ContactListSource(
        IMyPhoneManager myPhoneManager,
        IProfileRegistry profileRegistry,
        INameFormatService nameFormatService,
        ISchedulerProvider schedulerProvider,
        IContactService contactService,
        ILoggerFactory loggerFactory,
        IAsserts asserts
    )
    {
        _log = loggerFactory.Get<ContactListSource>();
        _myPhoneManager = myPhoneManager;
        _profileRegistry = profileRegistry;
        _nameFormatService = nameFormatService;
        _schedulerProvider = schedulerProvider;
        _contactService = contactService;
        _asserts = asserts;

        // Turns distinct NextPage values into a page counter that starts at 0, and the value
        // itself is used only to drop repeats. Example: NextPage(0.8), NextPage(0.8),
        // NextPage(0.9) yields pages 0, 1, 2. Each subscriber gets its own counter, so a restarted
        // request begins again at page 0.
        _chatPageStream = _loadMore
            .DistinctUntilChanged()
            .Scan(0, (acc, request) => acc += 1)
            .StartWith([0])
            .DistinctUntilChanged()
            .ObserveOn(_schedulerProvider.Single);

        // A null profile or a missing session yields an empty stream, so the list gets no changes
        // until both exist. DisposeMany disposes contacts as they leave the set.
        ContactsStream = _profileRegistry.GetActiveProfileStreamGuid()
            .ObserveOn(_schedulerProvider.Single)
            .Select(profileGuid =>
            {
                _asserts.AssertSingleThread();

                if (profileGuid == null)
                    return Observable.Empty<IChangeSet<Contact>>();

                return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
                    .ObserveOn(_schedulerProvider.Single)
                    .Select(session =>
                    {
                        _asserts.AssertSingleThread();
                        if (session == null)
                            return Observable.Empty<IChangeSet<Contact>>();

                        var nameFirst = _nameFormatService.CreateIsFamilyFirstStream(profileGuid)
                            .Replay(1)
                            .RefCount();
                        var canModifyCompanyPhonebook = contactService.CanModifyCompanyPhonebookStream(profileGuid)
                            .Replay(1)
                            .RefCount();

                        return RequestContactsStream(profileGuid, nameFirst).ToChangeSetStream();
                    })
                    .Switch();
            })
            .Switch()
            .DisposeMany();
    }

    public void SetContext(ContactListContext context)
    {
        _contextStream.OnNext(context);
    }

    /// <summary>
    /// Repeating the previous value requests no new page.
    /// </summary>
    public void NextPage(double d)
    {
        _loadMore.OnNext(d);
    }

    public void Reload()
    {
        _reload.OnNext(Unit.Default);
    }

    private IObservable<IReadOnlyCollection<Contact>> RequestContactsStream(string profileGuid, IObservable<bool> isFamilyFirstStream)
    {
        _asserts.AssertSingleThread();

        // Re-runs the lookup whenever the name order, the context or a Reload arrives. SwitchMap
        // drops the lookup in flight, and the accumulated list is rebuilt from its first page.
        return isFamilyFirstStream.CombineLatest(_contextStream.AsObservable(), _reload.StartWith(Unit.Default),
                (i, c, a) => (i, c, a))
            .ObserveOn(_schedulerProvider.Single)
            .SwitchMap<(bool i, ContactListContext c, Unit a), ReadOnlyList<Contact>>(parameters =>
            {
                _asserts.AssertSingleThread();
                var (isFamilyFirst, context, _) = parameters;

                var lookupOptions = RequestLookupContext.GetOptions(context.ContactFilterType, isFamilyFirst);
                // CRM is asked only when the context has UnsynchCrm and a non-empty search;
                // otherwise the paged PBX lookup runs, including for an empty search.
                return (context.UnsynchCrm && !string.IsNullOrEmpty(context.Search)
                           ? RequestCrmContacts(context.Search, profileGuid, lookupOptions)
                           : RequestPbxContacts(context.Search, profileGuid, lookupOptions))
                       .Select(contacts => context.FilterMe ? contacts.Where(contact => contact.ExtensionInfo?.IsMe != true).ToImmutableList() : contacts)
                       .Scan((acc, contacts) => acc.AddRange(contacts))
                       .Select(x => x.ToReadOnlyList());
            });
    }

    private IObservable<ImmutableList<Contact>> RequestPbxContacts(string search, string guid,
        LookupOptions options)
    {
        _asserts.AssertSingleThread();
        // Pages are 30 contacts, so page 2 asks for offset 60, count 30. A newer page request
        // waits for one still in flight.
        return _chatPageStream
            .Select(page => _contactService.GetPage(search, page * 30, 30, guid, options)).Concat()
            .OnErrorReturnItem(ImmutableList<Contact>.Empty, e => _log.Error(e, "Failed to load pbx contacts"));
    }

    private IObservable<ImmutableList<Contact>> RequestCrmContacts(string text, string guid, LookupOptions options)
    {
        _asserts.AssertSingleThread();
        // Asks for a single search page of 20 results with no paging; errors are logged and
        // replaced by an empty list.
        return _contactService.GetSearchPage(text, 20, guid, options)
            .OnErrorReturnItem(ImmutableList<Contact>.Empty, e => _log.Error(e, "Failed to load crm contacts"));
    }


    public void Dispose()
    {
        _subscriptions.Clear();
    }
}
