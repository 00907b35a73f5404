/*
 * Extension states; Available through CustomAway use the same numbers, 1 to 5, as
 * GreetingProfileType.
 */
namespace _talraNo.Data.Extensions;
public enum ExtensionStatusType
{
    Unknown = 0,
    Available = 1,
    Away = 2,
    Dnd = 3,
    CustomAvailable = 4,
    CustomAway = 5,
    Busy = 6,
    Ringing = 7
}
