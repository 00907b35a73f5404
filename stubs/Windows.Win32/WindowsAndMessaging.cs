// Stand-in for CsWin32's Windows.Win32.UI.WindowsAndMessaging (not served): the window procedure type and index.
using Windows.Win32.Foundation;

namespace Windows.Win32.UI.WindowsAndMessaging;

public delegate LRESULT WNDPROC(HWND hWnd, uint msg, WPARAM wParam, LPARAM lParam);

public enum WINDOW_LONG_PTR_INDEX
{
    GWLP_WNDPROC = -4,
    GWLP_HINSTANCE = -6,
    GWLP_ID = -12,
    GWL_STYLE = -16,
    GWL_EXSTYLE = -20,
    GWLP_USERDATA = -21,
}
