/*
 * Returns the first item of a read-only call-item collection, or null when the collection is
 * empty.
 */
using _talraNo.Data.Dialer;
using System.Collections.ObjectModel;

namespace _talraNo.Data.Shell.UI.Notifications;
public static class NotificationXBindUtils
{
    public static BindingCallItem? FirstOrDefault(ReadOnlyCollection<BindingCallItem> list)
    {
        // Checking Count first avoids the exception that indexing an empty collection would throw.
        if (list.Count == 0)
        {
            return null;
        }
        return list[0];
    }
}
