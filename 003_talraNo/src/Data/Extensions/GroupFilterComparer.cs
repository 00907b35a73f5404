/*
 * Orders group filter items first by their Type value and then by DisplayName, so filters of the
 * same kind sort together by name.
 */
using _talraNo.Data.Util;

namespace _talraNo.Data.Extensions;

class GroupFilterComparer : BaseComparer<GroupFilterItem>
    {
        public static readonly GroupFilterComparer Instance = new();

        protected override int CompareNotNull(GroupFilterItem x, GroupFilterItem y)
        {
            if(x.Type != y.Type)
            {
                return x.Type.CompareTo(y.Type);
            }

            return x.DisplayName.CompareTo(y.DisplayName);
        }
    }
