/*
 * Lists hot key actions with explicit uint values; None is zero and so the default.
 */
namespace _talraNo.Data.Settings;

public enum HotKeyOptionType : uint
{
    None = 0,
    OpenDialpad = 1,
    AnswerCall = 2,
    BlindTransfer = 3,
    AttendedTransfer = 4,
    HoldResume = 5,
    DivertToVM = 6,
    DeclineCall = 7
}
