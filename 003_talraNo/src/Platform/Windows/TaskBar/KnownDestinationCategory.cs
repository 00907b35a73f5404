/*
 * Jump list destination categories, numbered from 1: Frequent and Recent.
 */
namespace _talraNo.Platform.Windows.TaskBar
{
    public enum KnownDestinationCategory
    {
        Frequent = 1,
        Recent = 2
    }
}
