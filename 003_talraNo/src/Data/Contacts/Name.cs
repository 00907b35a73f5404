/*
 * Builds display names and initials from optional first and last names; public methods swap the
 * parts when the family name goes first and pass them to private formatters.
 */
using _talraNo.Data.Contacts;
using _talraNo.Data.Util;

namespace _talraNo.Data.Contacts;

public class Name
{
    public static string FormatName(bool isFamilyNameFirst, string? firstName, string? lastName)
    {
        return isFamilyNameFirst ? FormatName(lastName, firstName, true) : FormatName(firstName, lastName);
    }

    public static string FormatInitials(bool isFamilyNameFirst, string? firstName, string? lastName)
    {
        return isFamilyNameFirst ? FormatInitials(lastName.GetFirstLetterOrDigit(), firstName.GetFirstLetterOrDigit()) : FormatInitials(firstName.GetFirstLetterOrDigit(), lastName.GetFirstLetterOrDigit());
    }

    /// <summary>
    /// An empty part is dropped with no dangling separator; family-first order uses a comma, e.g.
    /// ("Smith", "Ann", true) gives "Smith, Ann".
    /// </summary>
    private static string FormatName(string? first, string? second, bool commaSeparated = false)
    {
        return first.IsEmpty()
            ? second
            : second.IsEmpty()
                ? first
                : $"{first}{(commaSeparated ? ", " : " ")}{second}";
    }

    /// <summary>
    /// Yields empty, one character, or both separated by a space, e.g. 'A' and 'S' give "A S".
    /// </summary>
    private static string FormatInitials(char? first, char? second)
    {
        return first switch
        {
            null when second == null => string.Empty,
            not null when second == null => $"{first}",
            null when second != null => $"{second}",
            _ => $"{first} {second}"
        };
    }
}
