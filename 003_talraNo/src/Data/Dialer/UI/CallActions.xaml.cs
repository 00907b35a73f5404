/*
 * A WinUI user control whose state is a DialerMode plus five command slots, each stored as a
 * dependency property so a host can set or bind it. Each CLR property wraps GetValue/SetValue on
 * its registered field, and the constructor loads the control's XAML half.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Windows.Input;

namespace _talraNo.Data.Dialer.UI;

public sealed partial class CallActionsControl : UserControl
{
    /// <summary>
    /// Registered with a default of NoCalls, so a control whose state is never set reports NoCalls.
    /// </summary>
    public static readonly DependencyProperty DialerCallStateProperty =
        DependencyProperty.Register(nameof(DialerCallState), typeof(DialerMode), typeof(CallActionsControl), new PropertyMetadata(DialerMode.NoCalls));

    /// <summary>
    /// All five command properties default to null, so any code that invokes them must handle an
    /// unbound command.
    /// </summary>
    public static readonly DependencyProperty BackspaceCommandProperty =
        DependencyProperty.Register(nameof(BackspaceCommand), typeof(ICommand), typeof(CallActionsControl), new PropertyMetadata(null));

    public static readonly DependencyProperty CommitDialerActionProperty =
        DependencyProperty.Register(nameof(CommitDialerAction), typeof(ICommand), typeof(CallActionsControl), new PropertyMetadata(null));

    public static readonly DependencyProperty HandleDialerActionProperty =
        DependencyProperty.Register(nameof(HandleDialerAction), typeof(ICommand), typeof(CallActionsControl), new PropertyMetadata(null));

    public static readonly DependencyProperty MakeCallCommandProperty =
        DependencyProperty.Register(nameof(MakeCallCommand), typeof(ICommand), typeof(CallActionsControl), new PropertyMetadata(null));

    /// <summary>
    /// Unlike the other registrations, this one passes a property-changed callback with an empty
    /// body, so a new value triggers no extra work.
    /// </summary>
    public static readonly DependencyProperty DropCallCommandProperty =
        DependencyProperty.Register(nameof(DropCallCommand), typeof(ICommand), typeof(CallActionsControl), new PropertyMetadata(null, (d, c) => { }));

    /// <summary>
    /// Keep these wrappers to GetValue/SetValue only, because bindings and styles set the
    /// dependency property directly and bypass the accessors.
    /// </summary>
    public DialerMode DialerCallState
    {
        get => (DialerMode)GetValue(DialerCallStateProperty);
        set => SetValue(DialerCallStateProperty, value);
    }

    public ICommand BackspaceCommand
    {
        get => (ICommand)GetValue(BackspaceCommandProperty);
        set => SetValue(BackspaceCommandProperty, value);
    }

    public ICommand CommitDialerAction
    {
        get => (ICommand)GetValue(CommitDialerActionProperty);
        set => SetValue(CommitDialerActionProperty, value);
    }

    public ICommand HandleDialerAction
    {
        get => (ICommand)GetValue(HandleDialerActionProperty);
        set => SetValue(HandleDialerActionProperty, value);
    }

    public ICommand MakeCallCommand
    {
        get => (ICommand)GetValue(MakeCallCommandProperty);
        set => SetValue(MakeCallCommandProperty, value);
    }

    public ICommand DropCallCommand
    {
        get => (ICommand)GetValue(DropCallCommandProperty);
        set => SetValue(DropCallCommandProperty, value);
    }

    public CallActionsControl()
    {
        // Loads the XAML-generated part of this partial class, so it must run before any named
        // child element is used.
        InitializeComponent();
    }
}
