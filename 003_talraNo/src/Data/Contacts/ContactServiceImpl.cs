/*
 * Runs contact lookups, edits and change monitoring for one profile GUID over the MyPhone manager,
 * and turns MyPhone contact records into app Contact objects. Most public methods start from the
 * manager's connected-session stream and SwitchMap into a request built with ToGm, so a new
 * session value drops the inner request of the previous one. Results pass through the Convert
 * helpers, which read the session capabilities and the user's own number from MyInfoStream. CRM
 * searches first check GetCrmConfiguredStream, and GetExactMatch can fall back to a CRM search.
 * The monitor streams re-emit a contact when its extension or contact record changes.
 */
using System.Collections.Immutable;
using System.Reactive.Linq;
using System.Reactive;
using DynamicData;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using _talraNo.Data.Contacts.Helpers;
using _talraNo.Data.Dialer;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Util;
using Notifications = MyPhone.Notifications;

namespace _talraNo.Data.Contacts;

public class ContactServiceImpl : IContactService
{
    /// <summary>
    /// Supplies every session, request and MyInfo stream this class uses.
    /// </summary>
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly ILocalizationService _localizationService;
    /// <summary>
    /// Used only through RemovePhoneNumberChars, when HasNumber checks a CRM hit against the
    /// searched number.
    /// </summary>
    private readonly INumberSanitizer _numberSanitizer;

    /// <summary>
    /// GetExactMatch compares the number against this value, ignoring case, and emits null without
    /// contacting the server when they match.
    /// </summary>
    public const string LiveChat = "LiveChat";

    public ContactServiceImpl(
        IMyPhoneManager myPhoneManager,
        IAvatarsRepository avatarsRepository,
        ILocalizationService localizationService,
        INumberSanitizer numberSanitizer)
    {
        _myPhoneManager = myPhoneManager;
        _localizationService = localizationService;
        _numberSanitizer = numberSanitizer;
    }

    #region IContactService implementation

    /// <summary>
    /// Asks the CRM for at most one contact and emits it only if one of its numbers, once
    /// normalized, equals the searched number; otherwise it emits null. When the CRM is not
    /// configured, or no connected session exists when the check runs, it emits null without
    /// sending the search.
    /// </summary>
    public IObservable<Contact> GetCrmExactMatch(string profileGuid, string number)
        => _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session =>
            {
                // With MaxContactCount of 1, HasNumber only ever checks the first entry the CRM
                // returns.
                var request = new RequestSearchCrmContacts { InputString = number, MaxContactCount = 1 };

                return GetCrmConfiguredStream(profileGuid)
                    .SwitchMap(crmConfigured => crmConfigured is null || !crmConfigured.GetValueOrDefault()
                        ? Observable.Return<Contact>(null)
                        : session.PerformRequest(request.ToGm())
                            .SelectMany(gm =>
                            {
                                // Entries can be null; the null-conditional then makes
                                // firstCrmContact null, and the result is null rather than an
                                // error.
                                var firstCrmContact = gm.FoundCrmContacts.Entries?.FirstOrDefault();

                                return firstCrmContact is null || !HasNumber(_numberSanitizer, firstCrmContact, number)
                                    ? Observable.Return<Contact>(null)
                                    : Convert(profileGuid, firstCrmContact);
                            }));
            });

    /// <summary>
    /// Searches bridge, company and group phonebooks, and the personal one when searchPersonal is
    /// set, for an exact number match, leaving out external lines through the DnType mask. A PBX
    /// hit is converted and emitted; a miss emits null, or falls back to the CRM when crm is true.
    /// </summary>
    public IObservable<Contact> GetExactMatch(
        string profileGuid,
        string number,
        bool crm,
        bool searchPersonal)
    {
        // Skip external numbers, that are unable to produce Contact.
        if (number.Equals($"{LiveChat}", StringComparison.OrdinalIgnoreCase))
        {
            return Observable.Return<Contact>(null);
        }

        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session =>
            {
                var request = new RequestExactMatch
                {
                    Number = number,
                    DnType = NumberTypeHelper.AllDnTypesExceptExternalLineMask,
                    SearchBridge = true,
                    SearchCompany = true,
                    SearchGroup = true,
                    SearchPersonal = searchPersonal,
                };
                return session.PerformRequest(request.ToGm())
                    .SwitchMap(gm =>
                    {
                        // The CRM is asked only after the PBX lookup found nothing, so a PBX
                        // contact is preferred over a CRM one for the same number.
                        if (crm && gm.ExactMatchResponse?.Contact == null)
                        {
                            return GetCrmExactMatch(profileGuid, number);
                        }
                        if (gm.ExactMatchResponse?.Contact == null)
                        {
                            return Observable.Return<Contact>(null);
                        }
                        return Convert(profileGuid, gm.ExactMatchResponse.Contact);
                    });
            });
    }

    /// <summary>
    /// Resolves many numbers in one batch request, with one exact-match entry per number and
    /// personal phonebooks included. The emitted list follows the order of the response results,
    /// with null where a result has no contact.
    /// </summary>
    public IObservable<IImmutableList<Contact>> GetBatchExactMatch(
        string profileGuid,
        IEnumerable<string> numbers)
    {
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session =>
            {
                // An empty input emits an empty list without sending a request; numbers is
                // enumerated again below, so a lazy sequence runs twice.
                if (numbers.None())
                {
                    return Observable.Return(ImmutableList<Contact>.Empty);
                }

                var requests = numbers.Select(number => new RequestExactMatch
                {
                    Number = number,
                    DnType = NumberTypeHelper.AllDnTypesExceptExternalLineMask,
                    SearchBridge = true,
                    SearchCompany = true,
                    SearchGroup = true,
                    SearchPersonal = true,
                });

                var request = new RequestBatchExactMatch();
                request.ToSearchs.AddRange(requests);

                return session.PerformRequest(request.ToGm())
                    .SwitchMap(response =>
                    {
                        // A response without results becomes an error on the stream instead of an
                        // empty list.
                        var responses = response?.BatchExactMatchResult?.Results
                                        ?? throw new Exception("Response is invalid");

                        if (responses.IsEmpty())
                        {
                            return Observable.Return(ImmutableList<Contact>.Empty);
                        }

                        var contactStreams = responses.Select(result => result.Contact is not null
                            ? Convert(profileGuid, result.Contact)
                            : Observable.Return<Contact>(null));

                        // Zip waits until every per-result Convert has emitted, then emits all
                        // contacts together as one list.
                        return Observable.Zip(contactStreams)
                            .Select(contacts => contacts.ToImmutableList());
                    });
            });
    }

    /// <summary>
    /// Fetches one contact by id and type. MyInfoStream is not limited to one value here, so each
    /// new MyInfo value sends the request again and emits a new conversion, or null when the server
    /// returns no contact.
    /// </summary>
    public IObservable<Contact> GetContactById(int id, ContactType contactType, string profileGuid)
    {
        var request = new RequestGetContactById
        {
            Id = id,
            ContactType = contactType.ToMyPhoneContactType()
        };

        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session => session.State.MyInfoStream
                .SwitchMap(myInfo => _myPhoneManager
                    .Request(profileGuid, request.ToGm())
                    .Select(gm => gm.ExactMatchResponse.Contact is not null
                        ? Contact.Convert(
                            gm.ExactMatchResponse.Contact,
                            profileGuid,
                            session.Capabilities.ContactTitleAndDepartmentSupport,
                            session.Capabilities.UseVoicemailAvailability,
                            myInfo.Number)
                        : null)));
    }

    /// <summary>
    /// Returns the first page of search results, starting at offset 0 and holding up to count
    /// entries. The CRM setting is read once. Null (no connected session) gives an empty list;
    /// false searches only the PBX; true merges PBX and CRM results as separate emissions.
    /// Subscribers can therefore receive two lists, in whatever order the responses arrive, and
    /// must combine them themselves.
    /// </summary>
    public IObservable<ImmutableList<Contact>> GetSearchPage(
        string profileGuid,
        string searchText,
        int count,
        ContactsSortOrder sortOrder,
        LookupOptions options,
        Serilog.ILogger logger)
    {
        // The lookup options reach the PBX search through this request; CRM results are filtered
        // locally by FilterCrmContacts instead.
        var request = LookupRequestHelper.Create(options, sortOrder, 0, count, searchText);

        var searchCrmRequest = new RequestSearchCrmContacts
        {
            InputString = searchText,
            MaxContactCount = count
        };

        IObservable<List<Notifications.Contact>> requestPbxContactsStream = _myPhoneManager.Request(profileGuid, request.ToGm())
            .Select(gm => gm.LookupResult?.Entries ?? []);

        IObservable<List<Notifications.Contact>> requestCrmContactsStream = _myPhoneManager.Request(profileGuid, searchCrmRequest.ToGm())
            .Select(gm => gm.FoundCrmContacts?.Entries ?? []);

        return GetCrmConfiguredStream(profileGuid)
            .Take(1)
            .SwitchMap(crmConfigured =>
            {
                if (crmConfigured is null)
                {
                    return Observable.Return<ImmutableList<Contact>>([]);
                }

                if (crmConfigured.GetValueOrDefault())
                {
                    // A CRM failure is logged and replaced by an empty list so that PBX results
                    // still arrive; a PBX failure still ends the merged stream with an error.
                    return Observable.Merge(
                        requestPbxContactsStream.SwitchMap(contacts => ConvertMany(profileGuid, contacts)),
                        requestCrmContactsStream
                            .SwitchMap(
                                contacts => ConvertMany(profileGuid, contacts)
                                    .Select(
                                        a => FilterCrmContacts(a, options)))
                            .OnErrorReturnItem([], e =>
                            {
                                logger.Error(e, "CRM search failed");
                            }));
                }

                return requestPbxContactsStream.SwitchMap(contacts => ConvertMany(profileGuid, contacts));

            });
    }

    /// <summary>
    /// Loads one page of the PBX lookup at the given offset and size. A missing lookup result or no
    /// entries gives an empty list; otherwise each entry is converted on its own and Zip collects
    /// them in entry order.
    /// </summary>
    public IObservable<ImmutableList<Contact>> GetPage(
        string profileGuid,
        string search,
        int offset,
        int pageSize,
        ContactsSortOrder sortOrder,
        LookupOptions options)
    {
        var request = LookupRequestHelper.Create(options, sortOrder, offset, pageSize, search);

        return _myPhoneManager
            .Request(profileGuid, request.ToGm())
            .SelectMany(gm => gm.LookupResult is null || gm.LookupResult.Entries.IsEmpty()
                ? Observable.Return(ImmutableList<Contact>.Empty)
                : gm.LookupResult.Entries
                    .Select(entry => Convert(profileGuid, entry))
                    .Zip()
                    .Select(c => c.ToImmutableList()));
    }

    /// <summary>
    /// Same conversion as the two-argument overload, but it passes contactId on to Contact.Convert.
    /// Take(1) on MyInfoStream yields one contact for each connected session value.
    /// </summary>
    public IObservable<Contact> Convert(
        string profileGuid,
        Notifications.Contact myPhoneContact,
        string contactId)
        => _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session => session.State.MyInfoStream
                .Take(1)
                .Select(myInfo => Contact.Convert(
                    myPhoneContact,
                    profileGuid,
                    session.Capabilities.ContactTitleAndDepartmentSupport,
                    session.Capabilities.UseVoicemailAvailability,
                    myInfo.Number,
                    contactId)));

    /// <summary>
    /// Converts one record with the current session capabilities and the user's own number; Take(1)
    /// keeps later MyInfo changes from emitting again.
    /// </summary>
    public IObservable<Contact> Convert(string profileGuid, Notifications.Contact myPhoneContact)
        => _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session => session.State.MyInfoStream
                .Take(1)
                .Select(myInfo => Contact.Convert(
                    myPhoneContact,
                    profileGuid,
                    session.Capabilities.ContactTitleAndDepartmentSupport,
                    session.Capabilities.UseVoicemailAvailability,
                    myInfo.Number)));

    /// <summary>
    /// Converts a whole list against a single MyInfo value in one step, rather than zipping one
    /// stream per contact. Defer checks for emptiness at subscription, so an empty input emits an
    /// empty list without waiting for a session.
    /// </summary>
    public IObservable<ImmutableList<Contact>> ConvertMany(
        string profileGuid,
        IEnumerable<Notifications.Contact> myPhoneContacts)
        => Observable.Defer(() =>
        {
            if (myPhoneContacts.None())
            {
                return Observable.Return(ImmutableList<Contact>.Empty);
            }

            return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
                .SwitchMap(session => session.State.MyInfoStream
                    .Take(1)
                    .Select(myInfo => myPhoneContacts
                        .Select(myPhoneContact => Contact.Convert(
                            myPhoneContact,
                            profileGuid,
                            session.Capabilities.ContactTitleAndDepartmentSupport,
                            session.Capabilities.UseVoicemailAvailability,
                            myInfo.Number))
                        .ToImmutableList()));
        });

    /// <summary>
    /// Emits the label again whenever the system parameters change, because multi-company mode
    /// changes the label for Department contacts.
    /// </summary>
    public IObservable<string> GetContactTypeLabel(Contact contact)
        => _myPhoneManager.ConnectedSessionOrErrorStream(contact.ProfileGuid)
            .SwitchMap(session => session.State.SystemParametersStream
                .Select(systemParameters => GetContactTypeLabel(contact, systemParameters.MultiCompanyMode)));

    /// <summary>
    /// Two-stage lookup: the contact source decides first. An Sollavex source yields the empty
    /// string, meaning "fall back to the contact type". An unknown source or type gives an empty
    /// label.
    /// </summary>
    private string GetContactTypeLabel(Contact contact, bool isMcm)
    {
        // For example, a Crm contact always gives "t_CRM/Text" whatever its type, and a Sollavex
        // Department contact gives "t_CntTypeCompany/Text" in multi-company mode and
        // "t_CntTypeDepartment/Text" otherwise.
        var contactSourceResource = contact.ContactSource switch
        {
            ContactSource.Sollavex => string.Empty,
            ContactSource.ThisDevice => "t_PbtypeDevice/Text",
            ContactSource.Crm => "t_CRM/Text",
            ContactSource.Office365 => "t_Office365/Text",
            ContactSource.Google => "t_Google/Text",
            _ => null
        };

        if (contactSourceResource is null)
        {
            return string.Empty;
        }

        if (contactSourceResource.IsEmpty())
        {
            contactSourceResource = contact.Type switch
            {
                ContactType.LocalExtension => "t_PrefSrvLocalIp/Text",
                ContactType.BridgetExtension => "t_CntTypeBridgedext/Text",
                ContactType.Personal => "t_CntTypePersonal/Text",
                ContactType.Company => "t_CntTypeCompany/Text",
                ContactType.Department => isMcm ? "t_CntTypeCompany/Text" : "t_CntTypeDepartment/Text",
                _ => null
            };

            if (contactSourceResource is null)
            {
                return string.Empty;
            }
        }

        // The chosen value is a resource key that the localization service turns into the
        // displayed text.
        return _localizationService.GetString(contactSourceResource);
    }

    /// <summary>
    /// Sends a delete update whose embedded contact carries only the id; the Deleted action is set
    /// both on the request and on that contact.
    /// </summary>
    public IObservable<Unit> DeleteContact(string profileGuid, int contactId)
        => _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session =>
            {
                var request = new RequestUpdateContact
                {
                    Action = ActionType.Deleted,
                    NewContact = new Notifications.Contact
                    {
                        Action = ActionType.Deleted,
                        Id = contactId
                    }
                };

                return session.PerformRequest(request.ToGm())
                    .Select(_ => Unit.Default);
            });

    /// <summary>
    /// Inserts or updates a contact depending on its id, and reports the outcome as a result value
    /// instead of a stream error. The error handler sits after the SwitchMap, so failures of the
    /// session stream itself also become a Failure result carrying the error.
    /// </summary>
    public IObservable<ContactCreationResult> CreateOrEditContact(CreateContactParameters contactParameters)
        => _myPhoneManager.ConnectedSessionOrErrorStream(contactParameters.Guid)
            .SwitchMap(session =>
            {
                var supportTitleAndDepartment = session.Capabilities.ContactTitleAndDepartmentSupport;

                var request = new RequestUpdateContact
                {
                    Action = contactParameters.Contact.Id > 0 ? ActionType.Updated : ActionType.Inserted,
                    NewContact = contactParameters.Contact.ToMyPhoneContact(supportTitleAndDepartment),
                };

                // The image is attached only when an avatar buffer is given, so an edit without a
                // picture leaves ImageContent unset.
                if (contactParameters.AvatarBuffer is not null)
                {
                    request.ImageContent = contactParameters.AvatarBuffer;
                }

                return session.PerformRequest(request.ToGm())
                    .Select(response => { var acknowledge = response.Acknowledge; return new ContactCreationResult(ContactCreationStatus.Success, contactParameters); });
            })
            .OnErrorConstructItem(error => new ContactCreationResult(ContactCreationStatus.Failure, contactParameters, error));

    /// <summary>
    /// Sends an update that carries only the contact id and the new image bytes.
    /// </summary>
    public IObservable<Unit> UpdateContactPicture(
        string profileGuid,
        int contactId,
        byte[] pictureBytesArray)
        => _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid)
            .SwitchMap(session =>
            {
                var request = new RequestUpdateContact
                {
                    Action = ActionType.Updated,
                    NewContact = new Notifications.Contact
                    {
                        Action = ActionType.Updated,
                        Id = contactId
                    },
                    ImageContent = pictureBytesArray
                };

                return session.PerformRequest(request.ToGm())
                    .Select(_ => Unit.Default);
            });

    /// <summary>
    /// Uses GetSession rather than the connected-session stream, so a missing session gives the
    /// default permissions. CombineLatest emits only after all five inputs have produced a value,
    /// and again on each later change. In multi-company mode every flag built with !isMcmMode is
    /// false; the second flag stays true unless department phonebooks are also supported. For
    /// example, in multi-company mode with CanUseDepartmentPhoneBook set, only the first flag can
    /// be true.
    /// </summary>
    public IObservable<ContactCreationPermissions> GetContactCreationPermissionsStream(string guid)
        => _myPhoneManager.GetSession(guid)
            .SwitchMap(session =>
            {
                if (session is null)
                {
                    return Observable.Return(ContactCreationPermissions.Default());
                }

                return Observable.CombineLatest(
                    session.State.SystemParametersStream.Select(sysParams => sysParams.MultiCompanyMode),
                    CanModifyCompanyPhonebookStream(guid),
                    session.State.SystemParametersStream.Select(sysParams =>
                        sysParams.CrmConfigured && sysParams.CrmAddContactAllowed),
                    session.State.MyInfoStream.Select(myInfo => myInfo.Office365Enabled),
                    session.State.MyInfoStream.Select(myInfo => myInfo.HasExchangeLicense),
                    (isMcmMode, companyPhoneBookEnabled, crmEnabled, microsoftEnabled, hasExchangeLicense) =>
                        new ContactCreationPermissions(
                            session.Capabilities.CanUseDepartmentPhoneBook,
                            !isMcmMode || !session.Capabilities.CanUseDepartmentPhoneBook,
                            !isMcmMode && companyPhoneBookEnabled,
                            !isMcmMode,
                            !isMcmMode && crmEnabled,
                            !isMcmMode,
                            !isMcmMode && microsoftEnabled && hasExchangeLicense));
            });

    /// <summary>
    /// True when the user belongs to at least one group allowed to manage the company phonebook; a
    /// null MyInfo gives false. DistinctUntilChanged suppresses repeated values.
    /// </summary>
    public IObservable<bool> CanModifyCompanyPhonebookStream(string profileGuid)
    {
        return _myPhoneManager.MyInfoOrNullStream(profileGuid)
            .Select(myInfo => myInfo is not null
                              && myInfo.MyGroups.Items.Any(group => group.AllowToManageCompanyBook))
            .DistinctUntilChanged();
    }

    /// <summary>
    /// Emits null while there is no connected session, otherwise the capability flag, without
    /// repeats.
    /// </summary>
    public IObservable<bool?> SupportTitleAndDepartmentStream(string profileGuid)
    {
        return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
            .Select(session => session?.Capabilities.ContactTitleAndDepartmentSupport)
            .DistinctUntilChanged();
    }

    /// <summary>
    /// Chooses how to watch a contact. Local, bridged and external contacts with ExtensionInfo
    /// follow the groups registry; other contacts with a nonzero id are refetched on contact
    /// updates; anything else, including a null contact, is emitted once unchanged. fetchOnStart
    /// decides whether a value comes out before the first change.
    /// </summary>
    public IObservable<Contact> ContactUpdateStream(Contact contact, bool fetchOnStart)
    {
        if (contact?.ExtensionInfo is not null && IsLocalContact(contact.Type))
        {
            return CreateExtensionMonitorStream(contact, fetchOnStart);
        }

        if (contact is not null && contact.Id != 0)
        {
            return CreateContactMonitorStream(
                contact.Id,
                contact.ProfileGuid,
                contact.Type,
                fetchOnStart);
        }

        return Observable.Return(contact);
    }

    public IObservable<Unit> BlockNumber(string profileGuid, string number, string description)
    {
        // These checks throw at the call itself, before any stream exists; description may be
        // null.
        ArgumentNullException.ThrowIfNull(profileGuid);
        ArgumentNullException.ThrowIfNull(number);

        var request = new RequestBlockPhoneNumber
        {
            Number = number,
            Description = description,
        };

        return _myPhoneManager.Request(profileGuid, request.ToGm())
            .SelectUnit();
    }

    #endregion

    /// <summary>
    /// External counts as local here, so external contacts that have ExtensionInfo are also watched
    /// through the extension registry.
    /// </summary>
    private static bool IsLocalContact(ContactType contactType)
        => contactType is ContactType.LocalExtension
            or ContactType.BridgetExtension
            or ContactType.External;

    /// <summary>
    /// Emits a rebuilt contact whenever the user's own number or the watched extension changes.
    /// Without a unique extension id it emits a single null. With no connected session it emits
    /// nothing until a session connects. When createNew is false the first combined value is
    /// skipped, so only later changes are emitted.
    /// </summary>
    private IObservable<Contact> CreateExtensionMonitorStream(Contact contact, bool createNew)
    {
        if (contact.ExtensionInfo?.UniqueExtensionId is not { } uniqueExtensionId)
        {
            return Observable.Return<Contact>(null);
        }

        // This value is used to prevent triggering changes, when
        // only ExtensionStatus has changed. Have to do extra work
        // because Extension doesn't override Equals
        IEqualityComparer<Extension> extContactComparer = EqualityComparer<Extension>.Create(
            (ext1, ext2) => ext1?.Number == ext2?.Number
                            && ext1?.FullNumber == ext2?.FullNumber
                            && ext1?.FirstName == ext2?.FirstName
                            && ext1?.LastName == ext2?.LastName
                            && ext1?.Email == ext2?.Email
                            && ext1?.MobileNumber == ext2?.MobileNumber
                            && ext1?.PictureRelativeUrl == ext2?.PictureRelativeUrl);

        return _myPhoneManager
            .ConnectedSessionOrNullStream(contact.ProfileGuid)
            .SwitchMap(session => session is null
                ? Observable.Empty<Contact>()
                : session.State.MyInfoStream
                    .Select(myInfo => myInfo.Number)
                    .DistinctUntilChanged()
                    .CombineLatest(
                        session.State.GroupsRegistry.ExtensionsSource
                            .WatchValue(uniqueExtensionId)
                            .DistinctUntilChanged(extContactComparer),
                        (myNumber, extension) =>
                        {
                            // isMe is true when the extension's number equals the user's own
                            // number, which marks the contact as the current user.
                            var isMe = extension.Number == myNumber;

                            // The original contact is passed along so that CreateNewContact can
                            // build on it.
                            return Contact.CreateNewContact(extension, isMe, contact.ProfileGuid, contact);
                        })
                    .Skip(createNew ? 0 : 1));
    }

    /// <summary>
    /// Turns every contact-update notification for this id into a fresh GetContactById call. The
    /// second SwitchMap drops a fetch still in progress when a newer notification arrives.
    /// requestNew adds an initial trigger, so the contact is fetched once at subscription as well.
    /// </summary>
    private IObservable<Contact> CreateContactMonitorStream(int contactId, string guid, ContactType contactType, bool requestNew)
    {
        return _myPhoneManager.ConnectedSessionOrNullStream(guid)
            .SwitchMap(session =>
            {
                if (session is null)
                {
                    return Observable.Empty<Unit>();
                }

                var contactChanges = session.State.ContactUpdateStream
                    .Where(contact => contact.Update?.Id == contactId)
                    .SelectUnit();

                return !requestNew ? contactChanges : contactChanges.StartWith(Unit.Default);
            })
            .SwitchMap(_ => GetContactById(contactId, contactType, guid));
    }

    /// <summary>
    /// Applies the email and mobile requirements of the lookup options to CRM results. Null
    /// options, or options with neither requirement, return the same list unchanged.
    /// </summary>
    private static ImmutableList<Contact> FilterCrmContacts(ImmutableList<Contact> contacts, LookupOptions options)
    {
        if (options is null || (!options.MustHaveEmail && !options.MustHaveMobile))
            return contacts;
        return contacts.Where(c =>
                (!options.MustHaveEmail || c.CommunicationItems.Any(ci => ci.Type == CommunicationType.Email)) &&
                (!options.MustHaveMobile || IsCallableNumber(c))).ToImmutableList();
    }

    /// <summary>
    /// Any phone-like entry counts, including fax and pager, so MustHaveMobile keeps a contact
    /// whose only number is, for example, a business fax.
    /// </summary>
    private static bool IsCallableNumber(Contact contact)
        => contact.CommunicationItems.Any(ci => ci.Type is CommunicationType.Home
            or CommunicationType.Mobile
            or CommunicationType.Business
            or CommunicationType.BusinessFax
            or CommunicationType.Other
            or CommunicationType.Pager);

    /// <summary>
    /// Emits exactly one value: null when the first session value is null, otherwise the current
    /// CrmConfigured flag. Both Take(1) calls mean later changes to the setting are not followed.
    /// </summary>
    private IObservable<bool?> GetCrmConfiguredStream(string profileGuid)
    {
        return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
            .Take(1)
            .SwitchMap(session => session is null
                ? Observable.Return<bool?>(null)
                : session.State.SystemParametersStream
                    .Select(sysParams => (bool?)sysParams.CrmConfigured)
                    .Take(1));
    }

    /// <summary>
    /// Normalizes the searched number once, then compares it with the contact's main number and its
    /// address number fields in turn, stopping at the first match.
    /// </summary>
    private static bool HasNumber(INumberSanitizer numberSanitizer, Notifications.Contact contact, string number)
    {
        var normalizedNumber = RemovePhoneNumberChars(numberSanitizer, number);
        return RemovePhoneNumberChars(numberSanitizer, contact.Number).Equals(normalizedNumber)
               || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData0).Equals(normalizedNumber)
               || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData0).Equals(normalizedNumber)
               || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData1).Equals(normalizedNumber)
               || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData2).Equals(normalizedNumber)
               || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData3).Equals(normalizedNumber)
               || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData4).Equals(normalizedNumber)
               || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData6).Equals(normalizedNumber)
               || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData7).Equals(normalizedNumber)
               || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData8).Equals(normalizedNumber)
               || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData9).Equals(normalizedNumber);
    }

    /// <summary>
    /// Removes one international prefix and then sanitizes the rest. For example, "+4420" and
    /// "004420" both become "4420" before sanitizing, so they compare equal. Only the first
    /// matching prefix is removed: "+0044" loses only the "+".
    /// </summary>
    private static string RemovePhoneNumberChars(INumberSanitizer numberSanitizer, string number)
    {
        if (number.StartsWith('+'))
        {
            number = number.Substring(1);
        }
        else if (number.StartsWith("00"))
        {
            number = number.Substring(2);
        }
        return numberSanitizer.SanitizeInput(number);
    }
}
