/*
 * Bit flags for a thumbnail button. Enabled is zero and means no other flag is set, so
 * HasFlag(Enabled) is always true.
 */
using System;

namespace _talraNo.Platform.Windows.TaskBar
{
    [Flags]
    public enum ThumbButtonOptions
    {
        Enabled = 0x00000000,
        Disabled = 0x00000001,
        DismissOnClick = 0x00000002,
        NoBackground = 0x00000004,
        Hidden = 0x00000008,
        NonInteractive = 0x00000010,
    }
}
