/*
 * Hotkey actions backed by uint; None is 0 and the actions follow from 1.
 */
namespace _talraNo.Data.Settings;

public enum HotKeyOptionType : uint
{
    None = 0,
    OpenDialpad,
    AnswerCall,
    BlindTransfer,
    AttendedTransfer,
    HoldResume,
    DivertToVM,
    DeclineCall,
    CopyFromClipboard,
    EmulateBlacklisting
}
