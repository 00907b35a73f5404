// Stand-in for CsWin32's Windows.Win32.UI.Input.KeyboardAndMouse (not served): hot key modifiers, virtual keys and
// SendInput's INPUT structures, laid out as the native ones.
using System.Runtime.InteropServices;

namespace Windows.Win32.UI.Input.KeyboardAndMouse;

[Flags]
public enum HOT_KEY_MODIFIERS : uint
{
    MOD_ALT = 0x0001,
    MOD_CONTROL = 0x0002,
    MOD_SHIFT = 0x0004,
    MOD_WIN = 0x0008,
    MOD_NOREPEAT = 0x4000,
}

/// <summary>
/// Only three keys are defined, unlike CsWin32, which generates the full list of virtual keys.
/// </summary>
public enum VIRTUAL_KEY : ushort
{
    VK_CONTROL = 0x11,
    VK_INSERT = 0x2D,
    VK_MEDIA_STOP = 0xB2,
}

public enum INPUT_TYPE : uint
{
    INPUT_MOUSE = 0,
    INPUT_KEYBOARD = 1,
    INPUT_HARDWARE = 2,
}

[Flags]
public enum KEYBD_EVENT_FLAGS : uint
{
    KEYEVENTF_EXTENDEDKEY = 0x0001,
    KEYEVENTF_KEYUP = 0x0002,
    KEYEVENTF_UNICODE = 0x0004,
    KEYEVENTF_SCANCODE = 0x0008,
}

public struct MOUSEINPUT
{
    public int dx;
    public int dy;
    public int mouseData;
    public uint dwFlags;
    public uint time;
    public nuint dwExtraInfo;
}

public struct KEYBDINPUT
{
    public VIRTUAL_KEY wVk;
    public ushort wScan;
    public KEYBD_EVENT_FLAGS dwFlags;
    public uint time;
    public nuint dwExtraInfo;
}

public struct HARDWAREINPUT
{
    public uint uMsg;
    public ushort wParamL;
    public ushort wParamH;
}

public struct INPUT
{
    public INPUT_TYPE type;
    public _Anonymous_e__Union Anonymous;

    [StructLayout(LayoutKind.Explicit)]
    public struct _Anonymous_e__Union
    {
        [FieldOffset(0)]
        public MOUSEINPUT mi;

        [FieldOffset(0)]
        public KEYBDINPUT ki;

        [FieldOffset(0)]
        public HARDWAREINPUT hi;
    }
}
