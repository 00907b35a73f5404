/*
 * BLF display colours numbered from 0, with Green as the default.
 */
namespace _talraNo.Data.Shell.BLF;

public enum BlfColor
{
    Green = 0,
    Orange,
    Red,
    Lime,
    Pink,
    Blue,
    Grey,
    DarkGrey,
    Yellow,
    BlinkingRed,
    CuriousBlue,
    Verdigris,
}
