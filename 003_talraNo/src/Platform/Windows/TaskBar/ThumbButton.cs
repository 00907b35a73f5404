/*
 * Mirrors a native thumbnail-toolbar button record for interop. Sequential layout keeps the
 * declared field order, and Mask and Flags marshal as 4-byte unsigned values. Tip is an inline
 * buffer of 260 characters, so longer tips are cut off.
 */
using System;
using System.Runtime.InteropServices;

namespace _talraNo.Platform.Windows.TaskBar
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct ThumbButton
    {
        internal const int Clicked = 0x1800;
        [MarshalAs(UnmanagedType.U4)]
        internal ThumbButtonMask Mask;
        internal uint Id;
        internal uint Bitmap;
        internal nint Icon;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        internal string Tip;
        [MarshalAs(UnmanagedType.U4)]
        internal ThumbButtonOptions Flags;
    }
}
