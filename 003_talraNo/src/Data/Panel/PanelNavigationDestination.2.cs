/*
 * Lists panel navigation targets with explicit values, so their numbers stay fixed if members are
 * reordered.
 */
namespace _talraNo.Data.Panel;

public enum PanelNavigationDestination
{
    All = 0,
    AllQueue = 1,
    SpecificQueue = 2
}
