/*
 * Translates contact and number types between the MyPhone notification model and this app's
 * contact model, classifies number and communication types, and builds a MyPhone contact from a
 * local one. The type conversions are exhaustive switches that throw ArgumentOutOfRangeException
 * for any value they do not list, so a new enum member must be added here before it reaches them.
 * ToMyPhoneContact relies on ToMyPhoneContactType and packs communication items into fixed
 * numbered slots, two of which it shares with title and department.
 */
using _talraNo.Data.Util;
using MyPhone.Notifications;
using System;
using static MyPhone.Notifications.ContactType;

namespace _talraNo.Data.Contacts
{
    public static class ContactsExtensions
    {
        /// <summary>
        /// True for local users and bridge extensions; phonebook and external contacts are not
        /// extensions.
        /// </summary>
        public static bool IsExtension(this MyPhone.Notifications.ContactType type) =>
            type is LocalUser or BridgeExtension;

        /// <summary>
        /// Maps each DnType one to one onto the NumberType of the same meaning, with Ivr becoming
        /// IVR.
        /// </summary>
        public static NumberType ToNumberType(this DnType type)
        {
            return type switch
            {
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
                _ => throw new ArgumentOutOfRangeException(nameof(type), type, "Unknown dn type"),
            };
        }

        /// <summary>
        /// Bare member names resolve to MyPhone.Notifications.ContactType through the using static,
        /// while the qualified results are the local enum; BridgeExtension maps to the local
        /// BridgetExtension spelling.
        /// </summary>
        public static ContactType ToContactType(this MyPhone.Notifications.ContactType contactType)
        {
            return contactType switch
            {
                LocalUser => ContactType.LocalExtension,
                CompanyPhonebook => ContactType.Company,
                PersonalPhonebook => ContactType.Personal,
                BridgeExtension => ContactType.BridgetExtension,
                ExternalContact => ContactType.External,
                _ => throw new ArgumentOutOfRangeException(nameof(contactType), contactType, "Unknown myPhone contact type"),
            };
        }

        /// <summary>
        /// Inverse of ToContactType, so round-tripping any of the five listed values returns the
        /// starting value.
        /// </summary>
        public static MyPhone.Notifications.ContactType ToMyPhoneContactType(this ContactType contactType)
        {
            return contactType switch
            {
                ContactType.LocalExtension => LocalUser,
                ContactType.Company => CompanyPhonebook,
                ContactType.Personal => PersonalPhonebook,
                ContactType.BridgetExtension => BridgeExtension,
                ContactType.External => ExternalContact,
                _ => throw new ArgumentOutOfRangeException(nameof(contactType), contactType, "Unknown contact type"),
            };
        }

        /// <summary>
        /// Queues, ring groups, IVRs, fax, conference, parking, special menu and service numbers
        /// count as system numbers; None, Extension and ExternalLine do not.
        /// </summary>
        public static bool IsSystem(this NumberType numberType)
        {
            return numberType switch
            {
                NumberType.None => false,
                NumberType.Extension => false,
                NumberType.Queue => true,
                NumberType.RingGroup => true,
                NumberType.IVR => true,
                NumberType.Fax => true,
                NumberType.Conference => true,
                NumberType.Parking => true,
                NumberType.ExternalLine => false,
                NumberType.SpecialMenu => true,
                NumberType.Service => true,
                _ => throw new ArgumentOutOfRangeException(nameof(numberType), numberType, "Unknown number type"),
            };
        }

        /// <summary>
        /// A contact without ExtensionInfo is never a system contact; otherwise its NumberType
        /// decides, so a queue entry returns true.
        /// </summary>
        public static bool IsSystem(this Contact contact) =>
            contact.ExtensionInfo != null && contact.ExtensionInfo.NumberType.IsSystem();

        /// <summary>
        /// Accepts the eight phone-style categories including Extension; Email, BusinessFax,
        /// HomeFax and Pager are excluded.
        /// </summary>
        public static bool IsRegularNumber(this CommunicationType communicationType) =>
            communicationType is CommunicationType.Mobile or CommunicationType.Business or
                CommunicationType.Business2 or CommunicationType.Mobile2 or CommunicationType.Home or
                CommunicationType.Home2 or CommunicationType.Other or CommunicationType.Extension;

        /// <summary>
        /// With viaProvider any regular phone category except Extension qualifies; without it only
        /// Mobile does, so Home returns false unless viaProvider is true.
        /// </summary>
        public static bool IsChatNumber(this CommunicationType communicationType, bool viaProvider = false)
        {
            if (viaProvider)
            {
                return communicationType is CommunicationType.Mobile or CommunicationType.Business or
                CommunicationType.Business2 or CommunicationType.Mobile2 or CommunicationType.Home or
                CommunicationType.Home2 or CommunicationType.Other;
            }
            return communicationType == CommunicationType.Mobile;
        }
        /// <summary>
        /// Builds a full-update MyPhone contact: a negative local id is sent as 0, names and
        /// company are copied, and each communication item goes into the slot fixed for its type.
        /// </summary>
        public static MyPhone.Notifications.Contact ToMyPhoneContact(this Data.Contacts.Contact contact, bool supportTitleAndDepartment)
        {
            var myPhoneContact = new MyPhone.Notifications.Contact
            {
                Action = ActionType.FullUpdate,
                Id = contact.Id >= 0 ? contact.Id : 0,
                ContactType = contact.Type.ToMyPhoneContactType(),
                FirstName = contact.FirstName,
                LastName = contact.LastName,
                Company = contact.Company
            };

            // When title and department are supported they take slots 2 and 8, which otherwise
            // hold Home2 and HomeFax; an empty title or department leaves its slot unset.
            if (supportTitleAndDepartment)
            {
                if (contact.Title.IsNotEmpty())
                {
                    myPhoneContact.AddressNumberOrData2 = contact.Title;
                }

                if (contact.Department.IsNotEmpty())
                {
                    myPhoneContact.AddressNumberOrData8 = contact.Department;
                }
            }

            // Items are written in list order, so when two items share a type the later one
            // overwrites the earlier.
            foreach (var item in contact.CommunicationItems)
            {
                switch (item.Type)
                {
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
                        // Home2 is dropped so it cannot overwrite the title in slot 2; with
                        // support on, Title "CTO" and Home2 "555" give slot 2 = "CTO" and no
                        // Home2.
                        if (!supportTitleAndDepartment)
                        {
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
                        // HomeFax is dropped in the same way when slot 8 is reserved for the
                        // department.
                        if (!supportTitleAndDepartment)
                        {
                            myPhoneContact.AddressNumberOrData8 = item.Value;
                        }
                        break;
                    case CommunicationType.Pager:
                        myPhoneContact.AddressNumberOrData9 = item.Value;
                        break;
                    // Extension numbers have no slot and are skipped.
                    case CommunicationType.Extension:
                        break;
                    // Any type not listed here aborts the whole conversion.
                    default:
                        throw new Exception("Unknown communication type");
                }
            }
            return myPhoneContact;
        }
    }
}
