/*
 * Default is 1, so the rest run 2 to 6 and 0 names no member.
 */
namespace _talraNo.Data.Network.MyPhone.State;
public enum OverridingModeType
{
    Default = 1,
    Opened,
    Closed,
    Break,
    CustomOperator,
    Holiday
}
