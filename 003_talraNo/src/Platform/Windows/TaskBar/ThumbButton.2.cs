/*
 * Mirrors a native thumbnail toolbar button so it can be marshaled field by field in declared
 * order.
 */
using System.Runtime.InteropServices;

namespace _talraNo.Platform.Windows.TaskBar;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
public struct ThumbButton
{
    internal const int Clicked = 0x1800;

    [MarshalAs(UnmanagedType.U4)] internal ThumbButtonMask Mask;
    internal uint Id;
    internal uint Bitmap;
    internal IntPtr Icon;

    /// <summary>
    /// Marshaled inline as a fixed buffer of 260 characters.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
    internal string Tip;

    [MarshalAs(UnmanagedType.U4)] internal ThumbButtonOptions Flags;
}
