/*
 * Orders IBlf items by ascending PositionIdx through one shared comparer instance.
 */
using _talraNo.Data.Util;

namespace _talraNo.Data.Shell.BLF
{
    internal class BlfComparer : BaseComparer<IBlf>
    {
        public static readonly BlfComparer Instance = new();
        protected override int CompareNotNull(IBlf x, IBlf y)
        {
            // For example, PositionIdx 3 versus 5 gives -2, so x sorts first.
            return x.PositionIdx - y.PositionIdx;
        }
    }
}
