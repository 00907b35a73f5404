/*
 * Lists BLF tile colors, including blinking variants; Green is first and so the default value.
 */
namespace _talraNo.Data.Shell.BLF;

public enum BlfColor
{
    Green,
    Orange,
    Red,
    Lime,
    Pink,
    Blue,
    Grey,
    DarkGrey,
    Yellow,
    BlinkingRed,
    LightBlue,
    DarkBlue,
    LightGreen,
    DarkGreen,
    BlinkingGreen,
    BlinkingInactive,
}
