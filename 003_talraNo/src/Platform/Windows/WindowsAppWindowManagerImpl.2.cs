/*
 * Controls the single main window taken from App.MainWindow and reports whether it is the active
 * window. Once the window has closed, either through Close or through the Closed event, every
 * command becomes a no-op.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Util;
using WinUIEx;

namespace _talraNo.Platform.Windows;

public sealed class WindowsAppWindowManagerImpl : IAppWindowManager
{
    private readonly WindowEx _window;
    private bool _closed;

    public WindowsAppWindowManagerImpl()
    {
        _window = App.MainWindow;

        _window.Closed += _window_Closed;
        _window.Activated += _window_Activated;

        // DistinctUntilChanged drops repeated states, and Replay(1) with RefCount gives each new
        // subscriber the current state while at least one subscription is live; the subject starts
        // at false.
        IsActivatedStream = _isActivatedSubject.DistinctUntilChanged()
            .Replay(1)
            .RefCount();
    }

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

    public void Hide()
    {
        if (_closed) return;

        _window.Hide();
    }

    public void Close()
    {
        if (_closed) return;

        _closed = true;
        _window.Close();
    }

    public bool IsShown => _window.Visible;

    public IObservable<bool> IsActivatedStream { get; }

    private readonly BehaviorSubject<bool> _isActivatedSubject = new(initialValue: false);

    private void _window_Closed(object sender, Microsoft.UI.Xaml.WindowEventArgs args)
    {
        _closed = true;
    }

    private void _window_Activated(object sender, Microsoft.UI.Xaml.WindowActivatedEventArgs args)
    {
        // Pointer and code activation count as active; any other state, such as Deactivated, maps
        // to false.
        var activated = args.WindowActivationState switch
        {
            Microsoft.UI.Xaml.WindowActivationState.PointerActivated or
                Microsoft.UI.Xaml.WindowActivationState.CodeActivated => true,
            _ => false
        };

        _isActivatedSubject.OnNext(activated);
    }
}
