/*
 * Wraps the app's main window with show, bring-to-front, hide and close commands. It also
 * publishes whether the window currently has focus as a stream.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Util;
using WinUIEx;

namespace _talraNo.Platform.Windows;

public sealed class WindowsAppWindowManagerImpl : IAppWindowManager
{
    private readonly WindowEx _window;
    private readonly BehaviorSubject<bool> _isActivatedSubject = new(false);
    /// <summary>
    /// Set either by Close or by the window's own Closed event. Once it is set, every command
    /// becomes a no-op.
    /// </summary>
    private bool _closed;

    public WindowsAppWindowManagerImpl()
    {
        _window = App.MainWindow;
        _window.Closed += _window_Closed;
        _window.Activated += _window_Activated;

        // DistinctUntilChanged drops repeated states. Replay(1) with RefCount hands each new
        // subscriber the current state, which starts as false.
        IsActivatedStream = _isActivatedSubject
            .DistinctUntilChanged()
            .Replay(1)
            .RefCount();
    }

    /// <inheritdoc cref="IAppWindowManager.BringToFrontActive()"/>
    public void BringToFrontActive()
    {
        if (_closed) return;

        // A hidden window is shown first so that bringing it to front and activating it has a
        // visible target.
        if (!IsShown)
        {
            _window.Show();
        }
        _window.BringToFront();
        _window.Activate();
    }

    /// <inheritdoc cref="IAppWindowManager.Hide()"/>
    public void Hide()
    {
        if (_closed) return;
        _window.Hide();
    }

    /// <inheritdoc cref="IAppWindowManager.Close()"/>
    public void Close()
    {
        if (_closed) return;
        _closed = true;
        _window.Close();
    }

    // App Window State
    public bool IsShown => _window.Visible;

    public IObservable<bool> IsActivatedStream { get; }

    private void _window_Closed(object sender, Microsoft.UI.Xaml.WindowEventArgs args)
    {
        _closed = true;
    }

    private void _window_Activated(object sender, Microsoft.UI.Xaml.WindowActivatedEventArgs args)
    {
        // Any other activation state, such as deactivation, maps to false.
        bool isActivated = args.WindowActivationState
            is Microsoft.UI.Xaml.WindowActivationState.CodeActivated
            or Microsoft.UI.Xaml.WindowActivationState.PointerActivated;

        _isActivatedSubject.OnNext(isActivated);
    }
}
