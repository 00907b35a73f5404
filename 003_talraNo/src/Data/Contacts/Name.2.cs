/*
 * Defines the options record for contact lookups and static helpers that render a display name or
 * initials in given-name-first or family-name-first order. The public Name methods only swap
 * argument order and pick the comma style; the private overloads handle empty parts.
 */
using _talraNo.Data.Util;
using System;

namespace _talraNo.Data.Contacts
{
    public record LookupOptions(
        bool IncludeExtensions,
        bool SearchAtBridgedServers,
        bool SearchPersonal,
        bool SearchCompany,
        bool Source3CX,
        bool SourceSyncCrm,
        bool SourceMicrosoft365,
        bool MustHaveMobile,
        bool MustHaveEmail,
        SearchFields SearchBy,
        NumberType DnType,
        bool IsFamilyNameFirst = false)
    {
        /// <summary>
        /// Values are distinct powers of two so fields combine with bitwise OR, e.g. FirstName |
        /// Email is 9.
        /// </summary>
        [Flags]
        public enum SearchFields
        {
            FirstName = 1,
            LastName = 2,
            Company = 4,
            Email = 8,
            ExtNumber = 16,
            OtherNumber = 32,
        }
    }

    public class Name
    {
        public static string FormatName(bool isFamilyNameFirst, string firstName, string lastName)
        {
            // For first "Ann" and last "Lee", family-first gives "Lee, Ann" and otherwise "Ann
            // Lee".
            return isFamilyNameFirst ? FormatName(lastName, firstName, commaSeparated: true) : FormatName(firstName, lastName, commaSeparated: false);
        }

        public static string FormatInitials(bool isFamilyNameFirst, string firstName, string lastName)
        {
            return isFamilyNameFirst ? FormatInitials(lastName, firstName) : FormatInitials(firstName, lastName);
        }

        /// <summary>
        /// If one part is empty the other is returned alone, so no stray comma or space appears.
        /// </summary>
        private static string FormatName(string first, string second, bool commaSeparated)
        {
            if (first.IsEmpty())
            {
                return second;
            }
            if (second.IsEmpty())
            {
                return first;
            }
            return commaSeparated ? first + ", " + second : first + " " + second;
        }

        /// <summary>
        /// Takes the first character of each part, space-separated as in "A L"; one empty part
        /// yields a single letter and two empty parts an empty string.
        /// </summary>
        private static string FormatInitials(string first, string second)
        {
            if (first.IsEmpty())
            {
                return second.IsNotEmpty() ? second[..1] : string.Empty;
            }

            if (second.IsEmpty())
            {
                return first.IsNotEmpty() ? first[..1] : string.Empty;
            }

            return $"{first[..1]} {second[..1]}";
        }
    }


}
