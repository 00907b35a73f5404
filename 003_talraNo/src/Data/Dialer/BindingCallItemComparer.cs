using System;
using _talraNo.Data.Util;

namespace _talraNo.Data.Dialer
{
    /// <summary>
    /// Orders the selected call before the others, then the rest by creation time, oldest first.
    /// </summary>
    public class BindingCallItemComparer : BaseComparer<BindingCallItem>
    {
        public static readonly BindingCallItemComparer Instance = new BindingCallItemComparer();

        protected override int CompareNotNull(BindingCallItem x, BindingCallItem y)
        {
            // First, prioritize items where 'IsSelected' is true
            if (x.IsSelected)
            {
                return -1; // 'x' comes before 'y'
            }

            // If 'y' is selected but 'x' is not
            if (y.IsSelected)
            {
                return 1; // 'y' comes before 'x'
            }

            // Neither call is selected, so the earlier CreateTime sorts first.
            return x.CreateTime.CompareTo(y.CreateTime);
        }
    }
}
