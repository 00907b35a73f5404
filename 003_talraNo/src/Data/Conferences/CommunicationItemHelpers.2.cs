using System;

namespace _talraNo.Data.Conferences;

public static class CommunicationItemHelpers
{
    public static string GetId(Contacts.CommunicationItem ci)
    {
        // The identifier is built only from the type and value, so two entries with the same type
        // and value produce the same identifier.
        return $"CI:{ci.Type}:{ci.Value}";
    }
}
