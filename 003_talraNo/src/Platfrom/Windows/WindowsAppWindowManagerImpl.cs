/*
 * Controls the app's main window, taken from App.MainWindow at construction. A flag set either by
 * Close or by the window's own Closed event turns later Hide, Close and BringToFrontActive calls
 * into no-ops, so this class never shows or closes an already closed window.
 */
using _talraNo.Data.Util;
using Microsoft.UI.Xaml;
using Windows.Foundation;
using WinUIEx;

namespace _talraNo.Platfrom.Windows;

public class WindowsAppWindowManagerImpl : IAppWindowManager
{
    private readonly WindowEx _window;
    private bool _closed = false;

    public WindowsAppWindowManagerImpl()
    {
        _window = App.MainWindow;
        _window.Closed += _window_Closed;
    }

    public void Hide()
    {
        if (_closed) return;
        _window.Hide();
    }

    public void Close()
    {
        if (_closed) return;
        // Set before closing so the Closed handler and any later calls already see the window as
        // closed.
        _closed = true;
        _window.Close();
    }

    public bool IsShown => _window.Visible;

    public void BringToFrontActive()
    {
        if (_closed) return;
        if (!IsShown)
        {
            _window.Show();
        }
        _window.BringToFront();
        _window.Activate();
    }

    private void _window_Closed(object sender, WindowEventArgs args)
    {
        _closed = true;
    }
}
