/*
 * Carries contact lookup settings as one immutable record: sources and scope to search, fields a
 * result must have, which fields to match, and a number type.
 */
using _talraNo.Data.Contacts;

namespace _talraNo.Data.Contacts;

public record LookupOptions(
    bool IncludeExtensions,
    bool SearchAtBridgedServers,
    bool SearchPersonal,
    bool SearchCompany,
    bool Source3CX,
    bool SourceSyncCrm,
    bool SourceMicrosoft365,
    bool SourceGoogle,
    bool MustHaveMobile,
    bool MustHaveEmail,
    bool SearchGroup,
    LookupOptions.SearchFields SearchBy,
    NumberType NumberType)
{
    /// <summary>
    /// Values are distinct powers of two, so fields combine with bitwise OR, e.g. FirstName | Email
    /// = 9.
    /// </summary>
    [Flags]
    public enum SearchFields
    {
        FirstName = 1,
        LastName = 2,
        Company = 4,
        Email = 8,
        ExtNumber = 16,
        OtherNumber = 32
    }
}
