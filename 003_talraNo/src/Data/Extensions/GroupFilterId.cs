/*
 * Value record naming a group by bridge number and group id, with one shared AllFilter instance.
 */
namespace _talraNo.Data.Extensions;

public record GroupFilterId(string BridgeNumber, int GroupId)
{
    public static readonly GroupFilterId AllFilter = new GroupFilterId(string.Empty, -1);
}
