/*
 * Orders call items with a selected item ahead of others, then the rest by creation time, earliest
 * first.
 */
using _talraNo.Data.Util;

namespace _talraNo.Data.Dialer {
    internal sealed class CallItemComparer : BaseComparer<CallItem> {
        protected override int CompareNotNull(CallItem x, CallItem y) {
            if (x.IsSelected) {
                return -1;
            }

            if (y.IsSelected) {
                return 1;
            }

            // Neither item is selected here, so an earlier CreateTime gives a negative result and
            // sorts first.
            return x.CreateTime.CompareTo(y.CreateTime);
        }
    }
}
