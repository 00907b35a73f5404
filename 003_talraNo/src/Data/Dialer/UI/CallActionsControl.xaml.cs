/*
 * A user control exposes one call-state value and five command properties as dependency
 * properties. A host can bind its dialer commands and state into the control's markup. Each CLR
 * property only reads or writes its registered dependency property, so bindings and code setters
 * share one stored value. All properties default to null until set or bound.
 */
using Windows.Foundation;

// ReSharper disable once CheckNamespace

#pragma warning disable CA2211

namespace _talraNo.Data.Dialer.UI;

using WinCtrl = Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using System.Windows.Input;

public sealed partial class CallActionsControl : WinCtrl.UserControl
{
	/// <summary>
	/// Typed as object, so any state value can be bound; the control does not interpret it in this
	/// code.
	/// </summary>
	public static readonly DependencyProperty DialerCallStateProperty = DependencyProperty.Register(
		nameof(DialerCallState),
		typeof(object),
		typeof(CallActionsControl),
		new PropertyMetadata(null));

    public static readonly DependencyProperty BackspaceCommandProperty = DependencyProperty.Register(
        nameof(BackspaceCommand),
        typeof(ICommand),
        typeof(CallActionsControl),
        new PropertyMetadata(null));

    public static readonly DependencyProperty CommitDialerActionProperty = DependencyProperty.Register(
        nameof(CommitDialerAction),
        typeof(ICommand),
        typeof(CallActionsControl),
        new PropertyMetadata(null));

    public static readonly DependencyProperty HandelDialerActionProperty = DependencyProperty.Register(
        nameof(HandelDialerAction),
        typeof(ICommand),
        typeof(CallActionsControl),
        new PropertyMetadata(null));

    public static readonly DependencyProperty MakeCallCommandProperty = DependencyProperty.Register(
        nameof(MakeCallCommand),
        typeof(ICommand),
        typeof(CallActionsControl),
        new PropertyMetadata(null));

    /// <summary>
    /// The change callback has an empty body, so assigning a new command only stores it and
    /// triggers nothing else here.
    /// </summary>
    public static readonly DependencyProperty DropCallCommandProperty = DependencyProperty.Register(
        nameof(DropCallCommand),
        typeof(ICommand),
        typeof(CallActionsControl),
        new PropertyMetadata(null, (d, c) =>
        {
        }));

	public object DialerCallState
	{
		get => GetValue(DialerCallStateProperty);
		set => SetValue(DialerCallStateProperty, value);
	}

    public ICommand BackspaceCommand
    {
        // Returns null until a command is set or bound, because the metadata default is null.
        get => (ICommand)GetValue(BackspaceCommandProperty);
        set => SetValue(BackspaceCommandProperty, value);
    }

    public ICommand CommitDialerAction
    {
        get => (ICommand)GetValue(CommitDialerActionProperty);
        set => SetValue(CommitDialerActionProperty, value);
    }

    public ICommand HandelDialerAction
    {
        get => (ICommand)GetValue(HandelDialerActionProperty);
        set => SetValue(HandelDialerActionProperty, value);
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

    /// <summary>
    /// InitializeComponent builds the elements declared in the XAML markup, so it has to run before
    /// any of them are used.
    /// </summary>
    public CallActionsControl()
	{
		InitializeComponent();
	}
}
