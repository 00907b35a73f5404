/*
 * Numbers sit one above FwProfileType: Away is 2 here and 1 there.
 */
namespace _talraNo.Data.Greeting;
public enum GreetingProfileType
{
    Default = 0,
    Available = 1,
    Away = 2,
    Dnd = 3,
    CustomAvailable = 4,
    CustomAway = 5
}
