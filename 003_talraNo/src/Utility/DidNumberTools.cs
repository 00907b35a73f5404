/*
 * Builds the caller text shown for a call from a raw name string that may hold colon-separated
 * parts and the dialled number. With a contact, GetDisplayName hands off to OrderFirstLastName,
 * which picks one rewrite: put the contact's display name where the number appears, reorder a
 * contained first/last name, keep a colon-separated name, or fall back to the contact's own
 * display name. The prepend overload and GetFacilitiesFromName split the same colon-separated text
 * into a name part and the remaining parts. Most paths end in RemoveUnwantedColons.
 */
using System;
using _talraNo.Data.Contacts;
using _talraNo.Data.Util;

namespace _talraNo.Utility;

internal static partial class DidNumberTools
{
    /// <summary>
    /// With no contact the name is returned as given, colons and all; only the empty-number path
    /// cleans colons.
    /// </summary>
    public static string GetDisplayName(ILocalizationService localizationService, string number, string name, Contact contact, bool isFamilyNameFirst)
    {
        if (number.IsEmpty())
            return name.IsEmpty() ? localizationService.GetString("t_Unknown/Text") : RemoveUnwantedColons(name);

        if (contact != null)
            return OrderFirstLastName(number, name, contact, isFamilyNameFirst);

        return name;
    }

    public static string GetDisplayName(string name, string number, bool prepend)
    {
        // prepend takes the last part, otherwise the first; "A:B:C" gives "C" or "A". A null name
        // gives a null part and so an empty result.
        string part = prepend ? name?.Split(':')[^1] : name?.Split(':')[0];
        return string.IsNullOrEmpty(part) ? string.Empty : RemoveNumber(part, number);
    }

    public static string GetFacilitiesFromName(string name, bool prepend) =>
        prepend ? string.Join(',', name.Split(':')[..^1]) : string.Join(',', name.Split(':')[1..]);

    public static string RemoveNumber(string name, string number) => name.ReplaceSafe(number, string.Empty);

    public static string OrderFirstLastName(string number, string name, Contact contact, bool isFamilyNameFirst)
    {
        string displayName;
        // Branches are tested top-down, so a name holding the number has the number swapped for
        // the contact's display name, after any contact name already in it is stripped.
        if (!contact.HasName(true))
            displayName = RemoveUnwantedColons(name);
        else if (number.IsNotEmpty() && name.Contains(number))
            displayName = RemoveContactName(name, contact.FirstName, contact.LastName).Replace(number, contact.GetDisplayName(isFamilyNameFirst));
        else if (ContainsContactName(name, contact.FirstName, contact.LastName))
            displayName = FixLastFirstNameOrder(name, contact.FirstName, contact.LastName, isFamilyNameFirst);
        else if (name.Contains(':'))
            displayName = name;
        else
            displayName = contact.GetDisplayName(isFamilyNameFirst);

        return displayName;
    }

    public static string RemoveUnwantedColons(string s)
    {
        if (s.IsEmpty())
            return s;

        // Runs of colons shrink to one, so "::A:::B:" becomes ":A:B:", and then the leading and
        // trailing colon are stripped.
        return MultipleColonsRegex().Replace(s, ":").RemovePrefix(":").RemoveSuffix(":");
    }

    public static string RemoveContactName(string didContact, string firstName, string lastName)
    {
        string cleanName;
        // With both names set, the spellings "First Last", "Last First" and "Last, First" are each
        // removed; with only one set, that one is removed.
        if (firstName.IsEmpty())
            cleanName = lastName.IsNotEmpty() ? didContact.ReplaceSafe(lastName, string.Empty) : didContact;
        else if (lastName.IsEmpty())
            cleanName = didContact.ReplaceSafe(firstName, string.Empty);
        else
            cleanName = didContact.Replace($"{firstName} {lastName}", string.Empty).Replace($"{lastName} {firstName}", string.Empty)
                                .Replace($"{lastName}, {firstName}", string.Empty);

        return RemoveUnwantedColons(cleanName);
    }

    private static bool ContainsContactName(string didContact, string firstName, string lastName)
    {
        if (firstName.IsNotEmpty() && lastName.IsNotEmpty())
            return didContact.Contains($"{firstName} {lastName}") || didContact.Contains($"{lastName} {firstName}")
                                                                  || didContact.Contains($"{lastName}, {firstName}");
        return firstName.IsNotEmpty() ? didContact.Contains(firstName) : didContact.Contains(lastName);
    }

    private static string FixLastFirstNameOrder(string didContact, string firstName, string lastName, bool isFamilyNameFirst)
    {
        string displayName;
        if (firstName.IsNotEmpty() && lastName.IsNotEmpty())
        {
            // Each of the three spellings is rewritten to the order chosen by Name.FormatName.
            string orderedDisplayName = Name.FormatName(isFamilyNameFirst, firstName, lastName);
            displayName = didContact.Replace($"{firstName} {lastName}", orderedDisplayName).Replace($"{lastName} {firstName}", orderedDisplayName)
                                    .Replace($"{lastName}, {firstName}", orderedDisplayName);
        }
        else
        {
            // With one name missing, the text is not reordered and only its colons are cleaned.
            displayName = didContact;
        }

        return RemoveUnwantedColons(displayName);
    }

    [System.Text.RegularExpressions.GeneratedRegex(":+")]
    private static partial System.Text.RegularExpressions.Regex MultipleColonsRegex();
}
