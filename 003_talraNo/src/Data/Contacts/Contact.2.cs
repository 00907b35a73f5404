/*
 * Defines immutable records for a contact and its extension details, together with the rules that
 * pick its display name and initials, decide whether it may be edited, and build its unique id. A
 * display name falls back from first and last name to the company and, when allowed, to a number.
 * New blank contacts are built through the static factory methods rather than the long
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using _talraNo.Data.Util;

namespace _talraNo.Data.Contacts;

public sealed record ExtensionInfo(
    bool IsMe,
    NumberType NumberType,
    string Extension,
    string BridgeNumber,
    string ExtensionWithoutPrefix,
    string MobileWithoutPrefix)
{
    public ChatParty ToChatParty()
    {
        return new ChatParty(Extension, BridgeNumber);
    }
}

public sealed record Contact
(
    string ProfileGuid,
    int Id,
    string UniqueId,
    string FirstName,
    string LastName,
    string Company,
    string Title,
    string Department,
    Uri? PictureUrl,
    Uri? CrmContactData,
    ContactSource ContactSource,
    ContactType Type,
    ExtensionInfo? ExtensionInfo,
    ReadOnlyList<CommunicationItem> CommunicationItems)
{
    /// <summary>
    /// Evaluated once when the record is created; a with-expression that changes UniqueId copies
    /// this value instead of recomputing it.
    /// </summary>
    public bool Exists { get; } = UniqueId.IsNotEmpty();

    /// <summary>
    /// Checks run in a fixed order. With no names set, it returns the company, then (if
    /// allowNumber) the extension, then the first communication item, and otherwise an empty
    /// string. One name alone is returned as is; both names go through Name.FormatName.
    /// </summary>
    public string GetDisplayName(bool isFamilyNameFirst, bool allowNumber = false)
    {
        if (FirstName.IsEmpty() && LastName.IsEmpty())
        {
            if (Company.IsNotEmpty())
            {
                return Company;
            }

            if (allowNumber)
            {
                return ExtensionInfo?.Extension ?? CommunicationItems.ElementAtOrDefault(0)?.Value ?? string.Empty;
            }

            return string.Empty;
        }

        if (FirstName.IsEmpty() && LastName.IsNotEmpty())
        {
            return LastName;
        }

        if (FirstName.IsNotEmpty() && LastName.IsEmpty())
        {
            return FirstName;
        }

        // When NumberType.IsSystem() is true and both names are equal, the single name is returned
        // instead of being repeated.
        if (ExtensionInfo?.NumberType.IsSystem() ?? false)
        {
            if (FirstName == LastName)
            {
                return LastName;
            }
        }

        return Name.FormatName(isFamilyNameFirst, FirstName, LastName);
    }

    /// <summary>
    /// For system number types with equal names, the initial is the first character of FirstName,
    /// or empty when that is empty. Otherwise the company stands in for the first name when both
    /// names are empty.
    /// </summary>
    public string GetInitials(bool isFamilyNameFirst)
    {
        if (ExtensionInfo?.NumberType.IsSystem() ?? false)
        {
            if (FirstName == LastName)
            {
                if (FirstName.IsEmpty())
                {
                    return string.Empty;
                }

                return FirstName[..1];
            }
        }

        var firstName = FirstName;
        if (firstName.IsEmpty() && LastName.IsEmpty())
        {
            firstName = Company;
        }

        return Name.FormatInitials(isFamilyNameFirst, firstName, LastName);
    }

    public bool HasName(bool considerCompany = true) =>
        FirstName.IsNotEmpty() || LastName.IsNotEmpty() || (considerCompany && Company.IsNotEmpty());

    /// <summary>
    /// Extension contacts are never editable. Sollavex company contacts need canModifyCompany,
    /// while Sollavex personal contacts are always editable; any other type is refused.
    /// </summary>
    public bool CanModify(bool canModifyCompany)
    {
        if (ExtensionInfo is not null)
        {
            return false;
        }

        // Only SOLLAVEX contacts can be modified
        if (ContactSource != ContactSource.Sollavex)
        {
            return false;
        }

        if (Type == ContactType.Company && canModifyCompany)
        {
            return true;
        }

        return Type == ContactType.Personal;
    }

    /// <summary>
    /// The type is written as its numeric value t. For example, id 5 with an empty bridge number
    /// gives "5-t", and with bridge number "B" gives "5-B-t".
    /// </summary>
    public static string CreateUniqueId(int id, string bridgeNumber, ContactType type)
    {
        return bridgeNumber.Length == 0 ? $"{id}-{(int)type}" : $"{id}-{bridgeNumber}-{(int)type}";
    }

    public static Contact CreateNewContact(string guid)
    {
        return CreateNewContact(guid, null, null, null);
    }

    /// <summary>
    /// A null or empty number or email adds no item. The number goes in first as Mobile, then the
    /// email, and the name is stored as FirstName.
    /// </summary>
    public static Contact CreateNewContact(string guid, string? number, string? name, string? email)
    {
        var communicationItems = new List<CommunicationItem>();
        if (!string.IsNullOrEmpty(number))
        {
            communicationItems.Add(new CommunicationItem(CommunicationType.Mobile, number));
        }

        if (!string.IsNullOrEmpty(email))
        {
            communicationItems.Add(new CommunicationItem(CommunicationType.Email, email));
        }

        // Id 0, an empty unique id and the Sollavex personal type make this a new, editable, not yet
        // existing entry.
        return new Contact(guid, 0, string.Empty, name ?? string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null, null, ContactSource.Sollavex,
            ContactType.Personal, null, communicationItems.ToReadOnlyList());
    }
}
