/*
 * Accepts letters, top-row and numpad digits, and F1 to F12 as hotkey keys.
 */
using Windows.System;

namespace _talraNo.Data.Util;

internal static class HotKeyUtils
{
    internal static bool IsKeyInRange(VirtualKey key)
    {
        return key is >= VirtualKey.A and <= VirtualKey.Z or >= VirtualKey.Number0 and <= VirtualKey.Number9 or >= VirtualKey.NumberPad0 and <= VirtualKey.NumberPad9 or >= VirtualKey.F1 and <= VirtualKey.F12;
    }
}
