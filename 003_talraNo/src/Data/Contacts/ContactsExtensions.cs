/*
 * Converts between this app's contact model and the MyPhone notification types: contact type in
 * both directions, DN type to number type, contact source to the added-by value, and sort order to
 * the sort field. ToMyPhoneContact builds an outgoing MyPhone contact by combining
 * ToMyPhoneAddedBy and ToMyPhoneContactType and then spreading communication items over numbered
 * address slots. Most mappings throw on values they do not list, so an unmapped enum value stops
 * the whole conversion. MyPhone types are written fully qualified so they are not confused with
 * the unqualified ContactType and Contact used here.
 */
using MyPhone.Notifications;
using _talraNo.Data.Util;

namespace _talraNo.Data.Contacts;

public static class ContactsExtensions {
    /// <summary>
    /// True only for local users and bridge extensions; phonebook, group and external contacts
    /// return false.
    /// </summary>
    public static bool IsExtension(this MyPhone.Notifications.ContactType type) =>
        type is MyPhone.Notifications.ContactType.LocalUser or MyPhone.Notifications.ContactType.BridgeExtension;

    /// <summary>
    /// Only the listed DnType values are accepted; any other value throws.
    /// </summary>
    public static NumberType ToNumberType(this DnType type) => type switch {
        DnType.None => NumberType.None,
        DnType.Extension => NumberType.Extension,
        DnType.Queue => NumberType.Queue,
        DnType.RingGroup => NumberType.RingGroup,
        DnType.Ivr => NumberType.IVR,
        DnType.Fax => NumberType.Fax,
        DnType.Conference => NumberType.Conference,
        DnType.Parking => NumberType.Parking,
        DnType.ExternalLine => NumberType.ExternalLine,
        DnType.SpecialMenu => NumberType.SpecialMenu,
        DnType.Service => NumberType.Service,
        _ => throw new ArgumentOutOfRangeException(nameof(type), type, "Unknown dn type")
    };

    /// <summary>
    /// One-to-one mapping that is the exact inverse of ToMyPhoneContactType, so a round trip
    /// returns the same value for all six listed types; BridgetExtension is the local member name
    /// as written.
    /// </summary>
    public static ContactType ToContactType(this MyPhone.Notifications.ContactType contactType) => contactType switch {
        MyPhone.Notifications.ContactType.LocalUser => ContactType.LocalExtension,
        MyPhone.Notifications.ContactType.CompanyPhonebook => ContactType.Company,
        MyPhone.Notifications.ContactType.PersonalPhonebook => ContactType.Personal,
        MyPhone.Notifications.ContactType.BridgeExtension => ContactType.BridgetExtension,
        MyPhone.Notifications.ContactType.ExternalContact => ContactType.External,
        MyPhone.Notifications.ContactType.GroupPhonebook => ContactType.Department,
        _ => throw new ArgumentOutOfRangeException(nameof(contactType), contactType, "Unknown myPhone contact type")
    };

    /// <summary>
    /// Inverse of ToContactType; ToMyPhoneContact calls it, so an unlisted local type makes that
    /// conversion throw.
    /// </summary>
    public static MyPhone.Notifications.ContactType ToMyPhoneContactType(this ContactType contactType) =>
        contactType switch {
            ContactType.LocalExtension => MyPhone.Notifications.ContactType.LocalUser,
            ContactType.Company => MyPhone.Notifications.ContactType.CompanyPhonebook,
            ContactType.Personal => MyPhone.Notifications.ContactType.PersonalPhonebook,
            ContactType.BridgetExtension => MyPhone.Notifications.ContactType.BridgeExtension,
            ContactType.External => MyPhone.Notifications.ContactType.ExternalContact,
            ContactType.Department => MyPhone.Notifications.ContactType.GroupPhonebook,
            _ => throw new ArgumentOutOfRangeException(nameof(contactType), contactType, "Unknown contact type")
        };

    /// <summary>
    /// Only these four sources have a MyPhone equivalent, and Sollavex is sent as Feature. Any other
    /// source makes ToMyPhoneContact throw.
    /// </summary>
    public static ContactAddedByEnum ToMyPhoneAddedBy(this ContactSource contactSource) => contactSource switch {
        ContactSource.Office365 => ContactAddedByEnum.Office365,
        ContactSource.Crm => ContactAddedByEnum.Crm,
        ContactSource.Sollavex => ContactAddedByEnum.Feature,
        ContactSource.Google => ContactAddedByEnum.Google,
        _ => throw new ArgumentOutOfRangeException(nameof(contactSource), contactSource, "Unknown contact source")
    };

    /// <summary>
    /// Matches single values only, so a combined flag value such as Queue | IVR hits the default
    /// arm and throws. This means the masks in NumberTypeHelper cannot be passed here.
    /// </summary>
    public static bool IsSystem(this NumberType numberType) => numberType switch {
        NumberType.None or NumberType.Extension or NumberType.ExternalLine => false,
        NumberType.Queue or NumberType.RingGroup or NumberType.IVR or NumberType.Fax or NumberType.Conference
            or NumberType.Parking or NumberType.SpecialMenu or NumberType.Service => true,
        _ => throw new ArgumentOutOfRangeException(nameof(numberType), numberType, "Unknown number type")
    };

    /// <summary>
    /// The null check short-circuits, so a contact without ExtensionInfo counts as not system
    /// instead of failing on a null dereference.
    /// </summary>
    public static bool IsSystem(this Contact contact) => contact.ExtensionInfo is not null &&
                                                         contact.ExtensionInfo.NumberType.IsSystem();

    /// <summary>
    /// Depends on the declared numeric order of CommunicationType: any member whose value is not
    /// above Pager counts as regular, so reordering the enum changes the result.
    /// </summary>
    public static bool IsRegularNumber(this CommunicationType communicationType) =>
        communicationType <= CommunicationType.Pager;

    /// <summary>
    /// With a provider, any type whose underlying value is 0 through 6 inclusive counts as a chat
    /// number. Without a provider, only Extension counts.
    /// </summary>
    public static bool IsChatNumber(this CommunicationType communicationType, bool viaProvider = false) => viaProvider
        ? (int)communicationType is >= 0 and <= 6
        : communicationType == CommunicationType.Extension;

    /// <summary>
    /// Every contact is sent as Inserted, and a negative Id is sent as 0 (for example, -1 becomes
    /// 0). The AddedBy and ContactType conversions run inside the initializer, so an unmapped
    /// source or type throws before anything is returned.
    /// </summary>
    public static MyPhone.Notifications.Contact ToMyPhoneContact(this Contact contact, bool supportTitleAndDepartment) {
        var myPhoneContact = new MyPhone.Notifications.Contact {
            Action = ActionType.Inserted,
            Id = contact.Id >= 0 ? contact.Id : 0,
            AddedBy = contact.ContactSource.ToMyPhoneAddedBy(),
            ContactType = contact.Type.ToMyPhoneContactType(),
            FirstName = contact.FirstName,
            LastName = contact.LastName,
            Company = contact.Company
        };

        // In this mode Title takes slot 2 and Department takes slot 8, the slots that otherwise
        // hold Home2 and HomeFax. For that reason the Home2 and HomeFax cases below write nothing
        // when the flag is set. An empty title or department leaves its slot unset.
        if (supportTitleAndDepartment) {
            if (contact.Title.IsNotEmpty()) {
                myPhoneContact.AddressNumberOrData2 = contact.Title;
            }

            if (contact.Department.IsNotEmpty()) {
                myPhoneContact.AddressNumberOrData8 = contact.Department;
            }
        }

        // Each item overwrites its slot, so when several items share a type the last one wins: two
        // Mobile items leave the second value in Number.
        foreach (var item in contact.CommunicationItems) {
            switch (item.Type) {
                case CommunicationType.Mobile:
                    myPhoneContact.Number = item.Value;
                    break;
                case CommunicationType.Mobile2:
                    myPhoneContact.AddressNumberOrData0 = item.Value;
                    break;
                case CommunicationType.Home:
                    myPhoneContact.AddressNumberOrData1 = item.Value;
                    break;
                case CommunicationType.Home2:
                    if (!supportTitleAndDepartment) {
                        myPhoneContact.AddressNumberOrData2 = item.Value;
                    }

                    break;
                case CommunicationType.Business:
                    myPhoneContact.AddressNumberOrData3 = item.Value;
                    break;
                case CommunicationType.Business2:
                    myPhoneContact.AddressNumberOrData4 = item.Value;
                    break;
                case CommunicationType.Email:
                    myPhoneContact.AddressNumberOrData5 = item.Value;
                    break;
                case CommunicationType.Other:
                    myPhoneContact.AddressNumberOrData6 = item.Value;
                    break;
                case CommunicationType.BusinessFax:
                    myPhoneContact.AddressNumberOrData7 = item.Value;
                    break;
                case CommunicationType.HomeFax:
                    if (!supportTitleAndDepartment) {
                        myPhoneContact.AddressNumberOrData8 = item.Value;
                    }

                    break;
                case CommunicationType.Pager:
                    myPhoneContact.AddressNumberOrData9 = item.Value;
                    break;
                // Extension items are skipped without error, while any type not listed throws and
                // aborts the whole contact conversion.
                case CommunicationType.Extension:
                    break;
                default:
                    throw new Exception("Unknown communication type");
            }
        }

        return myPhoneContact;
    }

    /// <summary>
    /// NoSorting maps to null, meaning no sort field is requested; any other unlisted order throws
    /// NotImplementedException.
    /// </summary>
    public static SortContactsBy? Convert(this ContactsSortOrder sortOrder) => sortOrder switch {
        ContactsSortOrder.NoSorting => null,
        ContactsSortOrder.FirstName => SortContactsBy.FirstName,
        ContactsSortOrder.LastName => SortContactsBy.LastName,
        ContactsSortOrder.Number => SortContactsBy.Number,
        _ => throw new NotImplementedException()
    };
}
