/*
 * Sorts call items with selected ones first, then by ascending creation time.
 */
using _talraNo.Data.Util;

namespace _talraNo.Data.Dialer;

internal class CallItemComparer : BaseComparer<CallItem>
{
    protected override int CompareNotNull(CallItem x, CallItem y) {
        // A selected x returns -1 even when y is also selected.
        if (x.IsSelected) return -1;
        if (y.IsSelected) return 1;
        return x.CreateTime.CompareTo(y.CreateTime);
    }
}
