// Stand-in for WinUIEx (not served): the Window extension methods 003_talraNo calls.
using System.Runtime.InteropServices;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Windows.Graphics;

namespace WinUIEx;

public static partial class WindowExtensions
{
    public static nint GetWindowHandle(this Window window) => WinRT.Interop.WindowNative.GetWindowHandle(window);

    public static void SetIsAlwaysOnTop(this Window window, bool enable)
    {
        if (window.AppWindow.Presenter is OverlappedPresenter presenter)
        {
            presenter.IsAlwaysOnTop = enable;
        }
    }

    public static void Minimize(this Window window)
    {
        if (window.AppWindow.Presenter is OverlappedPresenter presenter)
        {
            presenter.Minimize();
        }
    }

    public static void Restore(this Window window)
    {
        if (window.AppWindow.Presenter is OverlappedPresenter presenter)
        {
            presenter.Restore();
        }
    }

    /// <summary>Moves and sizes the window; all values in device-independent pixels.</summary>
    public static void MoveAndResize(this Window window, double x, double y, double width, double height)
    {
        var scale = window.Scale();
        window.AppWindow.MoveAndResize(new RectInt32((int)(x * scale), (int)(y * scale), (int)(width * scale), (int)(height * scale)));
    }

    internal static double Scale(this Window window) => GetDpiForWindow(window.GetWindowHandle()) / 96d;

    [DllImport("user32.dll")]
    private static extern uint GetDpiForWindow(nint hwnd);
}
