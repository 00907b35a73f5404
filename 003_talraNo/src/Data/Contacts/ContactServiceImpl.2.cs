/*
 * Looks up, converts and edits phone-book contacts through a per-profile server session obtained
 * from the phone manager, and returns every result as an observable. Lookups send a request
 * message and turn each returned server contact into the app's Contact model through Convert,
 * which reads the session's capability flags and the user's own extension number before calling
 * ConvertContact. CRM lookups are gated by GetCrmConfiguredStream, which emits null when no
 * session is connected, so callers treat null, false and true as three different cases. Most
 * methods use SwitchMap on the session stream, so a new session value drops the work still pending
 * on the previous one.
 */
using System.Linq;
using System.Reactive.Linq;
using System.Collections.Immutable;
using _talraNo.Data.Util;
using _talraNo.Data.Network.MyPhone;
using MyPhone.Notifications.Extensions;

namespace _talraNo.Data.Contacts;

public class ContactServiceImpl : IContactService
{
    private readonly _talraNo.Data.Network.MyPhone.IMyPhoneManager _myPhoneManager;

    private readonly _talraNo.Data.Network.Downloads.IAvatarsRepository _avatarsRepository;

    private readonly _talraNo.Data.Util.ILocalizationService _localizationService;

    private readonly _talraNo.Data.Dialer.INumberSanitizer _numberSanitizer;

    /// <summary>
    /// Marker value that GetExactMatch checks, case-insensitively, to skip the server lookup.
    /// </summary>
    private const string LiveChat = "LiveChat";

    public ContactServiceImpl(_talraNo.Data.Network.MyPhone.IMyPhoneManager myPhoneManager, _talraNo.Data.Network.Downloads.IAvatarsRepository avatarsRepository, _talraNo.Data.Util.ILocalizationService localizationService, _talraNo.Data.Dialer.INumberSanitizer numberSanitizer)
    {
        _myPhoneManager = myPhoneManager;
        _avatarsRepository = avatarsRepository;
        _localizationService = localizationService;
        _numberSanitizer = numberSanitizer;
    }

    /// <summary>
    /// Emits one Contact, or null when CRM is not configured, no session is connected, nothing is
    /// found, or the first CRM hit does not really carry the number. The server is asked for at
    /// most one CRM match, and HasNumber then checks it against the searched number.
    /// </summary>
    public System.IObservable<Contact> GetCrmExactMatch(string profileGuid, string number)
    {
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid).SwitchMap((_talraNo.Data.Network.MyPhone.IMyPhoneSession session) =>
        {
            MyPhone.Notifications.RequestSearchCrmContacts request = new MyPhone.Notifications.RequestSearchCrmContacts
            {
                InputString = number,
                MaxContactCount = 1
            };
            return GetCrmConfiguredStream(profileGuid).SwitchMap((bool? crmConfigured) =>
            {
                bool flag;
                // A null value here means no connected session, and it is handled the same way as
                // an explicit false: the method returns a null contact without asking the CRM.
                if (crmConfigured.HasValue && crmConfigured.GetValueOrDefault())
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
                if (flag)
                {
                    return System.Reactive.Linq.Observable.Return<Contact>(null);
                }
                return System.Reactive.Linq.Observable.SelectMany(session.PerformRequest(request.ToGm()), delegate (MyPhone.Notifications.GenericMessage gm)
                {
                    // Only the first entry is used, which matches the MaxContactCount of 1 in the
                    // request.
                    MyPhone.Notifications.Contact contact = gm.FoundCrmContacts.Entries?.FirstOrDefault();
                    // The CRM search matches on free text, so a hit may not contain the number.
                    // HasNumber compares the normalised number with the contact's number slots.
                    // For example, searching "+123" with a contact number "00123" counts as a
                    // match when both normalise to the same digits.
                    if (contact == null || !HasNumber(_numberSanitizer, contact, number))
                    {
                        return System.Reactive.Linq.Observable.Return<Contact>(null);
                    }
                    return Convert(profileGuid, contact);
                });
            });
        });
    }

    /// <summary>
    /// Resolves a number to a server contact and emits null when none is found. When crm is true
    /// and the server has no match, the lookup falls through to GetCrmExactMatch, so a CRM contact
    /// can be returned instead. searchPersonal only controls whether personal contacts are included
    /// in the server search.
    /// </summary>
    public System.IObservable<Contact> GetExactMatch(string profileGuid, string number, bool crm, bool searchPersonal)
    {
        // The marker check runs before any session is needed, so "livechat" or "LIVECHAT" returns
        // null at once, even while disconnected.
        if (number.Equals("LiveChat", System.StringComparison.OrdinalIgnoreCase))
        {
            return System.Reactive.Linq.Observable.Return<Contact>(null);
        }
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid).SwitchMap((_talraNo.Data.Network.MyPhone.IMyPhoneSession session) =>
        {
            // The search covers every number type except external lines, and always includes
            // bridged and company books. Only the personal book depends on the caller.
            MyPhone.Notifications.RequestExactMatch request = new MyPhone.Notifications.RequestExactMatch
            {
                Number = number,
                DnType = (int)NumberTypeOptions.AllDnsExceptExternalLine,
                SearchBridge = true,
                SearchCompany = true,
                SearchPersonal = searchPersonal
            };
            return session.PerformRequest(request.ToGm()).SwitchMap(delegate (MyPhone.Notifications.GenericMessage gm)
            {
                // The CRM fallback runs only when the server returned no contact; a server match
                // always wins over CRM.
                if (crm && gm.ExactMatchResponse?.Contact == null)
                {
                    return GetCrmExactMatch(profileGuid, number);
                }
                if (gm.ExactMatchResponse?.Contact == null)
                {
                    return System.Reactive.Linq.Observable.Return<Contact>(null);
                }
                return Convert(profileGuid, gm.ExactMatchResponse.Contact);
            });
        });
    }

    /// <summary>
    /// Resolves many numbers in a single server round trip. It emits one immutable list in which
    /// each entry is the converted contact for the matching response result, or null where a result
    /// has no contact.
    /// </summary>
    public System.IObservable<System.Collections.Immutable.IImmutableList<Contact>> GetBatchExactMatch(string profileGuid, System.Collections.Generic.IEnumerable<string> numbers)
    {
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid).SwitchMap(delegate (_talraNo.Data.Network.MyPhone.IMyPhoneSession session)
        {
            // An empty input list short-circuits to an empty result and sends nothing to the
            // server.
            if (numbers.None())
            {
                return System.Reactive.Linq.Observable.Return<System.Collections.Immutable.ImmutableList<Contact>>(System.Collections.Immutable.ImmutableList<Contact>.Empty);
            }
            MyPhone.Notifications.RequestBatchExactMatch request = new MyPhone.Notifications.RequestBatchExactMatch();
            // One sub-request is built per number with the same filters GetExactMatch uses, except
            // that personal contacts are always searched here.
            request.ToSearchs.AddRange(from number in numbers
                                       select new MyPhone.Notifications.RequestExactMatch
                                       {
                                           Number = number,
                                           DnType = (int)NumberTypeOptions.AllDnsExceptExternalLine,
                                           SearchBridge = true,
                                           SearchCompany = true,
                                           SearchPersonal = true
                                       });
            return session.PerformRequest(request.ToGm()).SwitchMap(delegate (MyPhone.Notifications.GenericMessage response)
            {
                System.Collections.Generic.List<MyPhone.Notifications.ResponseExactMatch> results = response?.BatchExactMatchResult?.Results;
                // A missing result list is treated as a broken response and surfaces as an error
                // on the stream, not as an empty list.
                if (results == null)
                {
                    throw new System.Exception("Response is invalid");
                }
                System.Collections.Generic.List<MyPhone.Notifications.ResponseExactMatch> exactMatches = results;
                if (exactMatches.IsEmpty())
                {
                    return System.Reactive.Linq.Observable.Return<System.Collections.Immutable.ImmutableList<Contact>>(System.Collections.Immutable.ImmutableList<Contact>.Empty);
                }
                // Zip waits until each per-result observable has emitted and keeps the order of
                // the results list. For example, results with contacts [X, none, Z] produce
                // [Convert(X), null, Convert(Z)]. A null entry becomes an immediate null
                // observable, so it never holds back the zipped list.
                return System.Reactive.Linq.Observable.Zip(exactMatches.Select((MyPhone.Notifications.ResponseExactMatch result) => (result.Contact == null) ? System.Reactive.Linq.Observable.Return<Contact>(null) : Convert(profileGuid, result.Contact))).Select((System.Collections.Generic.IList<Contact> contacts) => contacts.ToImmutableList());
            });
        });
    }

    /// <summary>
    /// Fetches one contact by id and converts it using the current extension info. The request
    /// object is built once and reused for each resend.
    /// </summary>
    public System.IObservable<Contact> GetContactById(int id, ContactType contactType, string profileGuid)
    {
        MyPhone.Notifications.RequestGetContactById request = new MyPhone.Notifications.RequestGetContactById
        {
            Id = id,
            ContactType = contactType.ToMyPhoneContactType()
        };
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid).SwitchMap(delegate (_talraNo.Data.Network.MyPhone.IMyPhoneSession session)
        {
            // The request is sent again each time MyInfoStream emits, because this stream is not
            // limited to one value, and SwitchMap drops the earlier pending reply.
            return session.State.MyInfoStream.SwitchMap(delegate (MyPhone.Notifications.MyExtensionInfo myInfo)
            {
                return _myPhoneManager.Request(profileGuid, request.ToGm()).Select(delegate (MyPhone.Notifications.GenericMessage gm)
                {
                    // No contact in the response yields a null Contact rather than an error.
                    if (gm.ExactMatchResponse.Contact == null)
                    {
                        return default(Contact);
                    }
                    return ConvertContact(gm.ExactMatchResponse.Contact, profileGuid, session.Capabilities.ContactTitleAndDepartmentSupport, myInfo.Number);
                });
            });
        });
    }

    /// <summary>
    /// Runs a first-page search (offset 0) against the server book and, when CRM is configured,
    /// against the CRM as well. Each source's results arrive as a separate emitted list; they are
    /// not merged into one list.
    /// </summary>
    public System.IObservable<System.Collections.Immutable.ImmutableList<Contact>> GetSearchPage(string searchText, int count, string profileGuid, LookupOptions options)
    {
        MyPhone.Notifications.RequestLookupContact requestPbx = CreateLookupRequest(options, count, 0, searchText);
        MyPhone.Notifications.RequestSearchCrmContacts requestCrm = new MyPhone.Notifications.RequestSearchCrmContacts
        {
            InputString = searchText,
            MaxContactCount = count
        };
        // Both request streams are only defined here. The SwitchMap below chooses which of them is
        // subscribed, based on the CRM flag.
        System.IObservable<System.Collections.Generic.List<MyPhone.Notifications.Contact>> requestPbxContactsStream = _myPhoneManager.Request(profileGuid, requestPbx.ToGm()).Select(delegate (MyPhone.Notifications.GenericMessage gm)
        {
            // A missing lookup result becomes an empty list, so the conversion step below still
            // emits an empty page.
            return gm.LookupResult?.Entries ?? new System.Collections.Generic.List<MyPhone.Notifications.Contact>();
        });
        System.IObservable<System.Collections.Generic.List<MyPhone.Notifications.Contact>> requestCrmContactsStream = _myPhoneManager.Request(profileGuid, requestCrm.ToGm()).Select(delegate (MyPhone.Notifications.GenericMessage gm)
        {
            return gm.FoundCrmContacts?.Entries ?? new System.Collections.Generic.List<MyPhone.Notifications.Contact>();
        });
        return GetCrmConfiguredStream(profileGuid).SwitchMap(delegate (bool? crmConfigured)
        {
            // No connected session gives a single empty page, and neither search is subscribed.
            if (!crmConfigured.HasValue)
            {
                return System.Reactive.Linq.Observable.Return(new System.Collections.Generic.List<MyPhone.Notifications.Contact>());
            }
            bool valueOrDefault = crmConfigured.GetValueOrDefault();
            // With CRM configured, Merge forwards the server page and the CRM page as each one
            // arrives, so a subscriber can receive two lists in either order.
            return (!valueOrDefault) ? requestPbxContactsStream : System.Reactive.Linq.Observable.Merge(requestPbxContactsStream, requestCrmContactsStream);
        }).SelectMany(delegate (System.Collections.Generic.List<MyPhone.Notifications.Contact> myPhoneContacts)
        {
            // SelectMany, not SwitchMap, is used here, so converting the first page is not
            // cancelled when the second page arrives.
            if (myPhoneContacts.IsNotEmpty())
            {
                return System.Reactive.Linq.Observable.Zip(myPhoneContacts.Select((MyPhone.Notifications.Contact myPhoneContact) => Convert(profileGuid, myPhoneContact))).Select((System.Collections.Generic.IList<Contact> x) => x.ToImmutableList());
            }
            return System.Reactive.Linq.Observable.Return<System.Collections.Immutable.ImmutableList<Contact>>(System.Collections.Immutable.ImmutableList<Contact>.Empty);
        });
    }

    /// <summary>
    /// Fetches one page of the server phone book, starting at offset and holding up to pageSize
    /// entries, using the same filter mapping as GetSearchPage. Unlike most methods here, it does
    /// not wait for a connected session first.
    /// </summary>
    public System.IObservable<System.Collections.Immutable.ImmutableList<Contact>> GetPage(string search, int offset, int pageSize, string profileGuid, LookupOptions options)
    {
        MyPhone.Notifications.RequestLookupContact request = CreateLookupRequest(options, pageSize, offset, search);
        return _myPhoneManager.Request(profileGuid, request.ToGm()).SelectMany(delegate (MyPhone.Notifications.GenericMessage gm)
        {
            // An empty page returns an empty list at once, because Zip over no observables would
            // never emit.
            if (gm.LookupResult.Entries.IsEmpty())
            {
                return System.Reactive.Linq.Observable.Return<System.Collections.Immutable.ImmutableList<Contact>>(System.Collections.Immutable.ImmutableList<Contact>.Empty);
            }
            // Conversions are zipped, so the emitted list keeps the server's entry order.
            return System.Reactive.Linq.Observable.Zip(from entry in gm.LookupResult.Entries
                                                       select Convert(profileGuid, entry)).Select((System.Collections.Generic.IList<Contact> c) => c.ToImmutableList());
        });
    }

    /// <summary>
    /// Converts one server contact using the session's title and department capability and the
    /// user's own number. Take(1) reads only the current extension info, so each conversion emits
    /// once per session value.
    /// </summary>
    public System.IObservable<Contact> Convert(string profileGuid, MyPhone.Notifications.Contact myPhoneContact)
    {
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid).SwitchMap((_talraNo.Data.Network.MyPhone.IMyPhoneSession session) => from myInfo in session.State.MyInfoStream.Take(1)
                                                                                                                                                   select ConvertContact(myPhoneContact, profileGuid, session.Capabilities.ContactTitleAndDepartmentSupport, myInfo.Number));
    }

    /// <summary>
    /// Returns a localized label for where a contact comes from or what kind it is. The source is
    /// checked first. Sollavex-sourced contacts fall through to a label based on the contact type,
    /// while any source not listed returns an empty string. For example, a CRM-sourced contact
    /// always gets "t_CRM/Text", and a Sollavex company contact gets "t_CntTypeCompany/Text".
    /// </summary>
    public string GetContactTypeLabel(Contact contact)
    {
        string text = contact.ContactSource switch
        {
            ContactSource.Sollavex => string.Empty,
            ContactSource.ThisDevice => "t_PbtypeDevice/Text",
            ContactSource.Crm => "t_CRM/Text",
            ContactSource.Office365 => "t_Office365/Text",
            _ => null,
        };
        // A null key means the source has no label at all, which is different from the empty key
        // that asks for a type-based label.
        if (text == null)
        {
            return string.Empty;
        }
        if (text.IsEmpty())
        {
            text = contact.Type switch
            {
                ContactType.LocalExtension => "t_PrefSrvLocalIp/Text",
                ContactType.BridgetExtension => "t_CntTypeBridgedext/Text",
                ContactType.Personal => "t_CntTypePersonal/Text",
                ContactType.Company => "t_CntTypeCompany/Text",
                ContactType.Crm => null,
                ContactType.External => null,
                _ => null,
            };
            // CRM and external types, and any unlisted type, have no label, so an empty string is
            // returned without calling localization.
            if (text == null)
            {
                return string.Empty;
            }
        }
        // The key is a resource id resolved by the localization service, not text shown directly.
        return _localizationService.GetString(text);
    }

    /// <summary>
    /// Deletes a contact by id. The Deleted action is set both on the request and on the nested
    /// contact, and the nested contact carries only the id.
    /// </summary>
    public System.IObservable<System.Reactive.Unit> DeleteContact(string profileGuid, int contactId)
    {
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid).SwitchMap((_talraNo.Data.Network.MyPhone.IMyPhoneSession session) =>
        {
            MyPhone.Notifications.GenericMessage gm = new MyPhone.Notifications.RequestUpdateContact
            {
                Action = MyPhone.Notifications.ActionType.Deleted,
                NewContact = new MyPhone.Notifications.Contact
                {
                    Action = MyPhone.Notifications.ActionType.Deleted,
                    Id = contactId
                }
            }.ToGm();
            // Each server reply is mapped to Unit, so callers only see completion or an error.
            return System.Reactive.Linq.Observable.Select(session.PerformRequest(gm), (MyPhone.Notifications.GenericMessage _) => System.Reactive.Unit.Default);
        });
    }

    /// <summary>
    /// Saves a contact, creating it when Id is 0 or negative and updating it otherwise. The picture
    /// bytes are sent only when given.
    /// </summary>
    public System.IObservable<System.Reactive.Unit> CreateOrEditContact(string profileGuid, Contact contact, byte[] pictureBytesArray)
    {
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid).SwitchMap(delegate (_talraNo.Data.Network.MyPhone.IMyPhoneSession session)
        {
            // The capability flag changes how ToMyPhoneContact fills the shared address slots, so
            // it has to come from the session that sends the request.
            bool titleAndDepartmentSupport = session.Capabilities.ContactTitleAndDepartmentSupport;
            MyPhone.Notifications.RequestUpdateContact request = new MyPhone.Notifications.RequestUpdateContact
            {
                Action = ((contact.Id > 0) ? MyPhone.Notifications.ActionType.Updated : MyPhone.Notifications.ActionType.Created),
                NewContact = contact.ToMyPhoneContact(titleAndDepartmentSupport)
            };
            // A null array leaves the image field unset, so an edit without a new picture is sent
            // without any image content.
            if (pictureBytesArray != null)
            {
                request.ImageContent = pictureBytesArray;
            }
            return System.Reactive.Linq.Observable.Select(session.PerformRequest(request.ToGm()), (MyPhone.Notifications.GenericMessage _) => System.Reactive.Unit.Default);
        });
    }

    /// <summary>
    /// Replaces only the picture of an existing contact. The nested contact carries just the id and
    /// the Updated action, and the bytes are passed through exactly as given.
    /// </summary>
    public System.IObservable<System.Reactive.Unit> UpdateContactPicture(string profileGuid, int contactId, byte[] pictureBytesArray)
    {
        return _myPhoneManager.ConnectedSessionOrErrorStream(profileGuid).SwitchMap(delegate (_talraNo.Data.Network.MyPhone.IMyPhoneSession session)
        {
            MyPhone.Notifications.GenericMessage gm = new MyPhone.Notifications.RequestUpdateContact
            {
                Action = MyPhone.Notifications.ActionType.Updated,
                NewContact = new MyPhone.Notifications.Contact
                {
                    Action = MyPhone.Notifications.ActionType.Updated,
                    Id = contactId
                },
                ImageContent = pictureBytesArray
            }.ToGm();
            return System.Reactive.Linq.Observable.Select(session.PerformRequest(gm), (MyPhone.Notifications.GenericMessage _) => System.Reactive.Unit.Default);
        });
    }

    /// <summary>
    /// Emits true when any of the user's groups may manage the company phone book. It emits false
    /// when there is no extension info, because the null result fails the == true check.
    /// DistinctUntilChanged suppresses repeated values.
    /// </summary>
    public System.IObservable<bool> CanModifyCompanyPhonebookStream(string profileGuid)
    {
        return _myPhoneManager.MyInfoOrNullStream(profileGuid).Select((MyPhone.Notifications.MyExtensionInfo myInfo) => myInfo?.MyGroups.Items.Any((MyPhone.Notifications.GroupId group) => group.AllowToManageCompanyBook) == true).DistinctUntilChanged();
    }

    public System.IObservable<bool?> SupportTitleAndDepartmentStream(string profileGuid)
    {
        // Emits null while no session is connected, and the session's capability flag otherwise,
        // again without repeats.
        return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid).Select((_talraNo.Data.Network.MyPhone.IMyPhoneSession session) => session?.Capabilities.ContactTitleAndDepartmentSupport).DistinctUntilChanged();
    }

    /// <summary>
    /// Maps lookup options onto a server lookup request. Each enabled source ORs its flag into one
    /// mask, which is used for both company and personal sources. For example, Source3CX plus
    /// SourceMicrosoft365 gives Co3cx | CoM365, and with no source enabled the mask stays 0.
    /// </summary>
    private static MyPhone.Notifications.RequestLookupContact CreateLookupRequest(LookupOptions options, int pageSize, int offset = 0, string search = "")
    {
        int num = 0;
        if (options.Source3CX)
        {
            num |= _talraNo.Data.Util.EnumExtensions.BitwiseOr(new[] { MyPhone.Notifications.ContactOptionMask.Co3cx });
        }
        if (options.SourceSyncCrm)
        {
            num |= _talraNo.Data.Util.EnumExtensions.BitwiseOr(new[] { MyPhone.Notifications.ContactOptionMask.CoCrm });
        }
        if (options.SourceMicrosoft365)
        {
            num |= _talraNo.Data.Util.EnumExtensions.BitwiseOr(new[] { MyPhone.Notifications.ContactOptionMask.CoM365 });
        }
        // Family-name-first display sorts by last name; otherwise results are sorted by first
        // name.
        MyPhone.Notifications.SortContactsBy sortBy = (options.IsFamilyNameFirst ? MyPhone.Notifications.SortContactsBy.ByLastname : MyPhone.Notifications.SortContactsBy.ByFirstname);
        return new MyPhone.Notifications.RequestLookupContact
        {
            Offset = offset,
            Count = pageSize,
            ExtIncluded = options.IncludeExtensions,
            SearchBy = (int)options.SearchBy,
            Input = search,
            SortBy = sortBy,
            SearchBridge = options.SearchAtBridgedServers,
            SearchCompany = options.SearchCompany,
            SearchPersonal = options.SearchPersonal,
            SysExtsMask = (int)options.DnType,
            MustHaveMobile = options.MustHaveMobile,
            MustHaveEmail = options.MustHaveEmail,
            IncludeCompanyOptions = num,
            IncludePersonalOptions = num
        };
    }

    /// <summary>
    /// Emits at most one value: null when the first session value is null, otherwise the
    /// CrmConfigured flag from the first system parameters received. Callers read null as "not
    /// connected".
    /// </summary>
    private System.IObservable<bool?> GetCrmConfiguredStream(string profileGuid)
    {
        return _myPhoneManager.ConnectedSessionOrNullStream(profileGuid).Take(1).SwitchMap((_talraNo.Data.Network.MyPhone.IMyPhoneSession session) => (session != null) ? (from sysParams in session.State.SystemParametersStream
                                                                                                                                                                               select (bool?)sysParams.CrmConfigured).Take(1) : System.Reactive.Linq.Observable.Return(default(bool?)));
    }

    /// <summary>
    /// Adds a communication entry only for a non-empty value, so blank server fields never become
    /// empty phone or email rows.
    /// </summary>
    private static void AddCommInfo(System.Collections.Generic.List<CommunicationItem> commItems, CommunicationType type, string value)
    {
        if (value.Length > 0)
        {
            commItems.Add(new CommunicationItem(type, value));
        }
    }

    /// <summary>
    /// Builds the app contact from a server contact. The server reuses numbered address slots for
    /// different meanings depending on contact type and capability. Slot 5 is always the email.
    /// Slots 2 and 8 hold either the second home number and home fax, or the job title and
    /// department, depending on titleAndDepartmentSupport.
    /// </summary>
    private static Contact ConvertContact(MyPhone.Notifications.Contact myPhoneContact, string profileGuid, bool titleAndDepartmentSupport, string myNumber)
    {
        System.Collections.Generic.List<CommunicationItem> list = new System.Collections.Generic.List<CommunicationItem>();
        AddCommInfo(list, CommunicationType.Extension, myPhoneContact.ExtensionNumber);
        AddCommInfo(list, CommunicationType.Mobile, myPhoneContact.Number);
        AddCommInfo(list, CommunicationType.Email, myPhoneContact.AddressNumberOrData5);
        // Only regular layouts expose the extra number slots. Other types get just the extension,
        // number and email entries added above.
        if (IsRegularContactLayout(myPhoneContact.ContactType))
        {
            AddCommInfo(list, CommunicationType.Mobile2, myPhoneContact.AddressNumberOrData0);
            AddCommInfo(list, CommunicationType.Home, myPhoneContact.AddressNumberOrData1);
            AddCommInfo(list, CommunicationType.Business, myPhoneContact.AddressNumberOrData3);
            AddCommInfo(list, CommunicationType.Business2, myPhoneContact.AddressNumberOrData4);
            AddCommInfo(list, CommunicationType.Other, myPhoneContact.AddressNumberOrData6);
            AddCommInfo(list, CommunicationType.BusinessFax, myPhoneContact.AddressNumberOrData7);
            AddCommInfo(list, CommunicationType.Pager, myPhoneContact.AddressNumberOrData9);
            // Without title and department support, slots 2 and 8 are treated as phone numbers.
            // With support they are read as text further down and are left out of the
            // communication list.
            if (!titleAndDepartmentSupport)
            {
                AddCommInfo(list, CommunicationType.Home2, myPhoneContact.AddressNumberOrData2);
                AddCommInfo(list, CommunicationType.HomeFax, myPhoneContact.AddressNumberOrData8);
            }
        }
        ExtensionInfo extensionInfo = null;
        // Extension info exists only for extension-type contacts. IsMine compares the extension
        // number with the user's own number.
        if (myPhoneContact.ContactType.IsExtension())
        {
            // For bridged extensions, the last three values come from slots 9, 8 and 7. Other
            // extensions get an empty string, their extension number and their number.
            extensionInfo = new ExtensionInfo(myPhoneContact.ExtensionNumber == myNumber, myPhoneContact.DnType.ToNumberType(), myPhoneContact.ExtensionNumber, (myPhoneContact.ContactType == MyPhone.Notifications.ContactType.BridgeExtension) ? myPhoneContact.AddressNumberOrData9 : string.Empty, (myPhoneContact.ContactType == MyPhone.Notifications.ContactType.BridgeExtension) ? myPhoneContact.AddressNumberOrData8 : myPhoneContact.ExtensionNumber, (myPhoneContact.ContactType == MyPhone.Notifications.ContactType.BridgeExtension) ? myPhoneContact.AddressNumberOrData7 : myPhoneContact.Number);
        }
        ContactType contactType = myPhoneContact.ContactType.ToContactType();
        // The unique id combines the server id, the bridge number (empty for non-bridged contacts)
        // and the type. This keeps equal server ids from different bridges apart.
        string id = Contact.CreateUniqueId(myPhoneContact.Id, extensionInfo?.BridgeNumber ?? string.Empty, contactType);
        string jobTitle = string.Empty;
        string departmentName = string.Empty;
        // Bridged extensions never get a title or department, even when the server supports them,
        // because their slots 8 and 9 are used for bridge data.
        if (titleAndDepartmentSupport && contactType != ContactType.BridgetExtension)
        {
            jobTitle = myPhoneContact.AddressNumberOrData2;
            departmentName = myPhoneContact.AddressNumberOrData8;
        }
        // The CRM link must parse as an absolute URI, while the image may be relative. An unknown
        // AddedBy value makes Convert throw, which surfaces as an error on the calling stream.
        return new Contact(profileGuid, myPhoneContact.Id, id, myPhoneContact.FirstName, myPhoneContact.LastName, myPhoneContact.Company, jobTitle, departmentName, myPhoneContact.ContactImage.ToUri(System.UriKind.RelativeOrAbsolute), myPhoneContact.CrmContactData.ToUri(System.UriKind.Absolute), Convert(myPhoneContact.AddedBy), contactType, extensionInfo, list.ToReadOnlyList());
    }

    /// <summary>
    /// Regular layout means the enum values 1 or 2, or an external contact.
    /// </summary>
    private static bool IsRegularContactLayout(MyPhone.Notifications.ContactType type)
    {
        // The unsigned cast makes one comparison test the range 1 to 2. For example, type 0
        // becomes (uint)(-1), which is far above 1, so it is rejected unless it is an external
        // contact. Type 2 becomes 1 and passes.
        if ((uint)(type - 1) > 1u && type != MyPhone.Notifications.ContactType.ExternalContact)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Maps who added the contact to a ContactSource. Any value without a case throws, and nothing
    /// falls back to a default.
    /// </summary>
    private static ContactSource Convert(MyPhone.Notifications.ContactAddedByEnum addedBy)
    {
        return addedBy switch
        {
            MyPhone.Notifications.ContactAddedByEnum.ABSollavex => ContactSource.Sollavex,
            MyPhone.Notifications.ContactAddedByEnum.ABCrm => ContactSource.Crm,
            MyPhone.Notifications.ContactAddedByEnum.ABOffice365 => ContactSource.Office365,
            _ => throw new System.ArgumentOutOfRangeException("addedBy", "Unknown value of ContactAddedByEnum"),
        };
    }

    /// <summary>
    /// Normalises the searched number once, then compares it with the contact's number and with
    /// slots 0 to 4 and 6 to 9. Slot 5 is skipped because ConvertContact treats it as the email.
    /// </summary>
    private static bool HasNumber(_talraNo.Data.Dialer.INumberSanitizer numberSanitizer, MyPhone.Notifications.Contact contact, string number)
    {
        string b = RemovePhoneNumberChars(numberSanitizer, number);
        return RemovePhoneNumberChars(numberSanitizer, contact.Number).Equals(b) || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData0).Equals(b) || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData1).Equals(b) || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData2).Equals(b) || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData3).Equals(b) || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData4).Equals(b) || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData6).Equals(b) || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData7).Equals(b) || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData8).Equals(b) || RemovePhoneNumberChars(numberSanitizer, contact.AddressNumberOrData9).Equals(b);
    }

    /// <summary>
    /// Removes one leading international prefix, either "+" or "00" but never both, before
    /// sanitizing. For example, "+123" and "00123" both become "123" before SanitizeInput, while
    /// "+00123" becomes "00123". "+" is checked first.
    /// </summary>
    private static string RemovePhoneNumberChars(_talraNo.Data.Dialer.INumberSanitizer numberSanitizer, string number)
    {
        if (number.StartsWith('+'))
        {
            string text = number;
            number = text.Substring(1, text.Length - 1);
        }
        else if (number.StartsWith("00"))
        {
            string text = number;
            number = text.Substring(2, text.Length - 2);
        }
        return numberSanitizer.SanitizeInput(number);
    }
}
