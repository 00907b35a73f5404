/*
 * Builds string identifiers for communication items and decides whether an item passes a contact
 * filter mode. Both helpers depend only on the item's type and value.
 */
using System;
using Contact = _talraNo.Data.Contacts.Contact;
using CommunicationItem = _talraNo.Data.Contacts.CommunicationItem;
using CommunicationType = _talraNo.Data.Contacts.CommunicationType;

namespace _talraNo.Data.Conferences;

public static class CommunicationItemHelpers {
    /// <summary>
    /// Items with equal type and value give equal ids. For example, type Email with value "a@b"
    /// gives "CI:Email:a@b".
    /// </summary>
    public static string GetId(CommunicationItem ci) {
        return $"CI:{ci.Type}:{ci.Value}";
    }
}

static class CommunicationItemExtensions 
{
    public static bool SuitsFilter(this CommunicationItem ci, ContactFiltrationMode mode)
    {
        // Every type other than Email counts as a number. An undefined enum value throws instead
        // of silently passing or failing.
        return mode switch {
            ContactFiltrationMode.NumbersOrEmails => true,
            ContactFiltrationMode.EmailsOnly => ci.Type == CommunicationType.Email,
            ContactFiltrationMode.NumbersOnly => ci.Type != CommunicationType.Email,
            _ => throw new ArgumentOutOfRangeException(nameof(mode), mode, "Unknown value of ContactFiltrationMode"),
        };
    }
}
