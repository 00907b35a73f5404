/*
 * Publishes the active profile's contacts as a DynamicData change-set stream. A profile or session
 * switch replaces the whole list through SwitchChangeSet. A null profile or no connected session
 * gives an empty stream. Within a session, requests restart whenever any of four inputs changes:
 * name order, the context from SetContext, a Reload call or a primary-group change. NextPage
 * fetches later pages, which are appended to the list. Nothing is emitted until SetContext has
 * been called at least once, because CombineLatest waits for every input. Stream callbacks run on
 * the single scheduler, and AssertSingleThread checks this.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using MyPhone.Notifications;
using Serilog;
using _talraNo.Controls;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;

namespace _talraNo.Data.Contacts;

public sealed class ContactListSource : IDisposable
{
	private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

	private readonly ReplaySubject<ContactListContext> _contextStream = new ReplaySubject<ContactListContext>(1);

	private readonly Subject<Unit> _loadMore = new Subject<Unit>();

	private readonly Subject<Unit> _reload = new Subject<Unit>();

	private readonly IMyPhoneManager _myPhoneManager;

	private readonly IProfileRegistry _profileRegistry;

	private readonly INameFormatService _nameFormatService;

	private readonly ISchedulerProvider _schedulerProvider;

	private readonly IAsserts _asserts;

	private readonly IContactService _contactService;

	private readonly ILogger _log;

	private readonly IObservable<Unit> _departmentChanged;

	private readonly IObservable<int> _chatPageStream;

	public IObservable<IChangeSet<Contact>> ContactsStream { get; }

	public ContactListSource(IMyPhoneManager myPhoneManager, IProfileRegistry profileRegistry, INameFormatService nameFormatService, ISchedulerProvider schedulerProvider, IContactService contactService, ILoggerFactory loggerFactory, IAsserts asserts)
	{
		_log = loggerFactory.Get<ContactListSource>();
		_myPhoneManager = myPhoneManager;
		_profileRegistry = profileRegistry;
		_nameFormatService = nameFormatService;
		_schedulerProvider = schedulerProvider;
		_contactService = contactService;
		_asserts = asserts;

		// Counts NextPage calls, starting at 0. The Scan is not shared, so each new subscription
		// restarts at 0. For example, two NextPage calls after subscribing give pages 0, 1, 2.
		_chatPageStream = _loadMore.Scan(0, (int acc, Unit _) => acc + 1)
			.StartWith(0)
			.ObserveOn(_schedulerProvider.Single);

		// Fires only when the session's primary group id changes after its first value. For
		// example, ids 5, 5, 7 pass DistinctUntilChanged as 5, 7; Skip(1) drops the 5, so only the
		// 7 emits. Id 0, which FirstOrDefault returns when there is no primary group, is ignored.
		_departmentChanged = _profileRegistry.GetActiveProfileGuidStream().SwitchMap(delegate(string guid)
		{
			if (string.IsNullOrEmpty(guid))
			{
				return Observable.Never<Unit>();
			}
			return _myPhoneManager.GetSession(guid).SwitchMap(delegate(IMyPhoneSession session)
			{
				if (session == null)
				{
					return Observable.Never<int>();
				}
				return session.State.MyInfoStream.Select((MyExtensionInfo myInfo) => myInfo.MyGroups.Items
					.Where((GroupId group) => group.IsPrimaryGroup)
					.Select((GroupId group) => group.Id)
					.FirstOrDefault());
			}).DistinctUntilChanged()
				.Skip(1)
				.Where((int id) => id != 0)
				.SelectUnit();
		}).Replay(1).RefCount();

		ContactsStream = _profileRegistry.GetActiveProfileGuidStream()
			.ObserveOn(_schedulerProvider.Single)
			.Select(delegate(string profileGuid)
			{
				_asserts.AssertSingleThread();
				if (profileGuid == null)
				{
					return Observable.Empty<IChangeSet<Contact>>();
				}
				return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
					.ObserveOn(_schedulerProvider.Single)
					.Select(delegate(IMyPhoneSession session)
					{
						_asserts.AssertSingleThread();
						if (session == null)
						{
							return Observable.Empty<IChangeSet<Contact>>();
						}
						var isFamilyFirstStream = _nameFormatService.CreateIsFamilyFirstStream(profileGuid).Replay(1).RefCount();
						return RequestContactsStream(profileGuid, isFamilyFirstStream).ToChangeSetStream<Contact>(null);
					})
					.SwitchChangeSet();
			})
			.SwitchChangeSet()
			.DisposeMany();
	}

	/// <summary>
	/// ReplaySubject(1) keeps the latest context, so request streams created later still receive
	/// it.
	/// </summary>
	public void SetContext(ContactListContext context)
	{
		_contextStream.OnNext(context);
	}

	public void NextPage()
	{
		_loadMore.OnNext(Unit.Default);
	}

	public void Reload()
	{
		_reload.OnNext(Unit.Default);
	}

	/// <summary>
	/// Emits the full accumulated contact list each time a page arrives. A change to any
	/// CombineLatest input restarts the request through SwitchMap, discarding earlier pages.
	/// </summary>
	private IObservable<IReadOnlyCollection<Contact>> RequestContactsStream(string profileGuid, IObservable<bool> isFamilyFirstStream)
	{
		_asserts.AssertSingleThread();

		IObservable<ContactListContext> contextStream = _contextStream;
		return Observable.CombineLatest(isFamilyFirstStream, contextStream, _reload.StartWith(Unit.Default), _departmentChanged.StartWith(Unit.Default), delegate(bool i, ContactListContext c, Unit _, Unit _)
		{
			return (i, c);
		}).ObserveOn(_schedulerProvider.Single).SwitchMap<(bool isFamilyFirst, ContactListContext context), ReadOnlyList<Contact>>(delegate((bool isFamilyFirst, ContactListContext context) parameters)
		{
			_asserts.AssertSingleThread();
			var (isFamilyFirst, context) = parameters;
			var options = RequestLookupContext.GetOptions(context.ContactFilterType);
			// When names are shown family-name-first, contacts sort by last name; otherwise they
			// sort by first name.
			var sortOrder = isFamilyFirst ? ContactsSortOrder.LastName : ContactsSortOrder.FirstName;
			// The CRM path is used only for unsynchronised CRM with a non-empty search; all other
			// cases go to the paged PBX lookup.
			var contactsStream = context.UnsynchCrm && !string.IsNullOrEmpty(context.Search)
				? RequestCrmContacts(context.Search, profileGuid, sortOrder, options)
				: RequestPbxContacts(context.Search, profileGuid, sortOrder, options);
			var source = contactsStream.Select(delegate(ImmutableList<Contact> contacts)
			{
				if (!context.FilterMe)
				{
					return contacts;
				}
				// Removes only contacts flagged as the current user. Contacts with null
				// ExtensionInfo are kept.
				return contacts.Where((Contact contact) => contact.ExtensionInfo?.IsMe != true).ToImmutableList();
			}).Scan(delegate(ImmutableList<Contact> acc, ImmutableList<Contact> contacts)
			{
				return acc.AddRange(contacts);
			})
				.Select(delegate(ImmutableList<Contact> x)
				{
					return x.ToReadOnlyList();
				});
			return source;
		});
	}

	private IObservable<ImmutableList<Contact>> RequestPbxContacts(string search, string guid, ContactsSortOrder sortOrder, LookupOptions options)
	{
		_asserts.AssertSingleThread();
		// Page p requests PAGE_ITEMS_COUNT items at offset p × PAGE_ITEMS_COUNT; page 2 starts at
		// twice the page size. Concat runs the requests one after another, keeping pages in order.
		// A failure is logged.
		return _chatPageStream.Select((int page) => _contactService.GetPage(guid, search, page * IncrementalLoadingUtils.PAGE_ITEMS_COUNT, IncrementalLoadingUtils.PAGE_ITEMS_COUNT, sortOrder, options)).Concat().OnErrorReturnItem(ImmutableList<Contact>.Empty, delegate(Exception e)
		{
			_log.Error(e, "Failed to load pbx contacts");
		});
	}

	private IObservable<ImmutableList<Contact>> RequestCrmContacts(string text, string guid, ContactsSortOrder sortOrder, LookupOptions options)
	{
		_asserts.AssertSingleThread();
		// Fetches a single page of SEARCH_ITEMS_COUNT results. NextPage has no effect on this
		// path.
		return _contactService.GetSearchPage(guid, text, IncrementalLoadingUtils.SEARCH_ITEMS_COUNT, sortOrder, options, _log).OnErrorReturnItem(ImmutableList<Contact>.Empty, delegate(Exception e)
		{
			_log.Error(e, "Failed to load crm contacts");
		});
	}

	public void Dispose()
	{
		_subscriptions.Clear();
	}
}
