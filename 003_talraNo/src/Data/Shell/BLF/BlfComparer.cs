/*
 * Orders IBlf items by ascending PositionIdx through one shared Instance.
 */
namespace _talraNo.Data.Shell.BLF;

using _talraNo.Data.Util; 


internal sealed class BlfComparer : BaseComparer<IBlf> {

	public static readonly BlfComparer Instance = new(); 

	protected override int CompareNotNull(IBlf x, IBlf y) {
		// Difference sign decides order: 2 - 5 = -3 puts x first.
		return x.PositionIdx - y.PositionIdx;
	}
} 
