/*
 * Backs a one-line incoming-call panel whose XAML binds to its dependency properties. These are
 * the call item to show, the commands for answer, drop, copy and voicemail, and the visibility of
 * the voicemail action, all set by the host. Each CLR property only wraps GetValue and SetValue,
 * because bindings set the dependency property directly and skip the wrapper, so logic added to a
 * setter would not run for them.
 */
using System.Windows.Input;
using _talraNo.Data.Dialer;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Shell.UI.Notifications;

/// <summary>
/// The overlay's panel for a single incoming call, in one line: who calls, then voicemail, answer and drop (each
/// given the call's Id); its context menu copies the number.
/// </summary>
public sealed partial class OneLineIncomingCall : UserControl
{
    /// <summary>
    /// Null until the host sets it, so the XAML's bindings must tolerate a missing call.
    /// </summary>
    public static readonly DependencyProperty CallItemProperty =
        DependencyProperty.Register(nameof(CallItem), typeof(BindingCallItem), typeof(OneLineIncomingCall), new PropertyMetadata(null));

    /// <summary>
    /// Each command defaults to null, and a control bound to a null command does nothing when used.
    /// </summary>
    public static readonly DependencyProperty AnswerCommandProperty =
        DependencyProperty.Register(nameof(AnswerCommand), typeof(ICommand), typeof(OneLineIncomingCall), new PropertyMetadata(null));

    public static readonly DependencyProperty DropCommandProperty =
        DependencyProperty.Register(nameof(DropCommand), typeof(ICommand), typeof(OneLineIncomingCall), new PropertyMetadata(null));

    public static readonly DependencyProperty CopyCommandProperty =
        DependencyProperty.Register(nameof(CopyCommand), typeof(ICommand), typeof(OneLineIncomingCall), new PropertyMetadata(null));

    /// <summary>
    /// Carries the voicemail action, separate from its visibility below.
    /// </summary>
    public static readonly DependencyProperty VMailCommandProperty =
        DependencyProperty.Register(nameof(VMailCommand), typeof(ICommand), typeof(OneLineIncomingCall), new PropertyMetadata(null));

    /// <summary>
    /// Unlike the other properties, this defaults to Visible, so whatever the XAML binds to it
    /// shows unless the host sets Collapsed.
    /// </summary>
    public static readonly DependencyProperty SendToVoicemailVisibilityProperty =
        DependencyProperty.Register(nameof(SendToVoicemailVisibility), typeof(Visibility), typeof(OneLineIncomingCall),
            new PropertyMetadata(Visibility.Visible));

    public OneLineIncomingCall()
    {
        // Loads the XAML that binds to the properties below.
        InitializeComponent();
    }

    /// <summary>
    /// Typed as BindingCallItem; the cast fails if a value of another type is set through the
    /// dependency property.
    /// </summary>
    public BindingCallItem CallItem
    {
        get => (BindingCallItem)GetValue(CallItemProperty);
        set => SetValue(CallItemProperty, value);
    }

    public ICommand AnswerCommand
    {
        get => (ICommand)GetValue(AnswerCommandProperty);
        set => SetValue(AnswerCommandProperty, value);
    }

    public ICommand DropCommand
    {
        get => (ICommand)GetValue(DropCommandProperty);
        set => SetValue(DropCommandProperty, value);
    }

    public ICommand CopyCommand
    {
        get => (ICommand)GetValue(CopyCommandProperty);
        set => SetValue(CopyCommandProperty, value);
    }

    public ICommand VMailCommand
    {
        get => (ICommand)GetValue(VMailCommandProperty);
        set => SetValue(VMailCommandProperty, value);
    }

    /// <summary>
    /// Takes Visible or Collapsed, and Visible until the host changes it.
    /// </summary>
    public Visibility SendToVoicemailVisibility
    {
        get => (Visibility)GetValue(SendToVoicemailVisibilityProperty);
        set => SetValue(SendToVoicemailVisibilityProperty, value);
    }
}
