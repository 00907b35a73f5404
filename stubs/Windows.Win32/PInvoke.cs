// Stand-in for CsWin32's Windows.Win32.PInvoke (not served): plain P/Invoke declarations of the user32 calls
// 003_talraNo makes, in the forms it calls them.
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Input.KeyboardAndMouse;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32;

public static partial class PInvoke
{
    /// <summary>
    /// Returns bool here, while CsWin32 returns its BOOL struct for RegisterHotKey and
    /// UnregisterHotKey.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool RegisterHotKey(HWND hWnd, int id, HOT_KEY_MODIFIERS fsModifiers, uint vk);

    [DllImport("user32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool UnregisterHotKey(HWND hWnd, int id);

    [DllImport("user32.dll", SetLastError = true)]
    private static extern unsafe uint SendInput(uint cInputs, INPUT* pInputs, int cbSize);

    public static unsafe uint SendInput(Span<INPUT> pInputs, int cbSize)
    {
        fixed (INPUT* inputs = pInputs)
        {
            return SendInput((uint)pInputs.Length, inputs, cbSize);
        }
    }

    [DllImport("user32.dll", EntryPoint = "GetWindowLongPtrW", SetLastError = true)]
    public static extern nint GetWindowLongPtr(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex);

    [DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW", SetLastError = true)]
    public static extern nint SetWindowLongPtr(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex, nint dwNewLong);

    [DllImport("user32.dll", EntryPoint = "CallWindowProcW")]
    public static extern LRESULT CallWindowProc(WNDPROC lpPrevWndFunc, HWND hWnd, uint msg, WPARAM wParam, LPARAM lParam);
}
