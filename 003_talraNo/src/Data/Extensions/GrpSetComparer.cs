using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Util;

namespace _talraNo.Data.Extensions;

/// <summary>
/// Compares group lists by group id and position; two lists holding the same ids in a different
/// order are unequal.
/// </summary>
internal sealed class GrpSetComparer : IEqualityComparer<ReadOnlyList<GroupInfo>?>
{
    public static readonly GrpSetComparer Instance = new();

    public bool Equals(ReadOnlyList<GroupInfo>? x, ReadOnlyList<GroupInfo>? y)
    {
        // both lists are null => so equal
        if (x == null && y == null)
            return true;

        // two lists
        if (x != null && y != null)
        {
            // counts should be same

            if (x.Count != y.Count) 
                return false;
            // loop through and compare the ids of the groups in the list
            for (int i = 0; i < y.Count; i++)
            {
                // Only GroupId is compared; other fields of GroupInfo may differ and the lists
                // still count as equal.
                if (x[i].GroupId != y[i].GroupId) 
                    return false;
            }

            return true;
        }

        // List different (one is null, not the other)
        return false;
    }

    /// <summary>
    /// Hashes ids in list order, consistent with Equals; null hashes to 0 and an empty list hashes
    /// to the empty HashCode value.
    /// </summary>
    public int GetHashCode(ReadOnlyList<GroupInfo>? obj)
    {
        if (obj == null)
            return 0;

        var hash = new HashCode();
        for (int i = 0; i < obj.Count; i++)
        {
            hash.Add(obj[i].GroupId);
        }

        return hash.ToHashCode();
    }
}
