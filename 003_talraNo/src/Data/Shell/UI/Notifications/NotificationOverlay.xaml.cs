/*
 * Code-behind for a XAML overlay that shows call items and takes its commands and voicemail
 * visibility from the host through dependency properties, so a page or view model can bind them in
 * markup. Each CLR property only wraps GetValue and SetValue; nothing here reacts to changes or
 * runs a command.
 */
using System.Windows.Input;
using Microsoft.UI.Xaml;
using Visibility = Microsoft.UI.Xaml.Visibility;
using _talraNo.Data.Dialer;
using System.Collections.ObjectModel;

namespace _talraNo.Data.Shell.UI.Notifications;

public sealed partial class NotificationOverlay
{
    /// <summary>
    /// The name passed to Register matches the CLR property name, and bindings look the property up
    /// by that name, so renaming one without the other breaks them. All properties here default to
    /// null except the visibility one.
    /// </summary>
    public static readonly DependencyProperty CallItemsProperty = DependencyProperty.Register("CallItems", typeof(ReadOnlyObservableCollection<BindingCallItem>), typeof(NotificationOverlay), new PropertyMetadata(null));
    public static readonly DependencyProperty AnswerCommandProperty = DependencyProperty.Register("AnswerCommand", typeof(ICommand), typeof(NotificationOverlay), new PropertyMetadata(null));
    public static readonly DependencyProperty DropCommandProperty = DependencyProperty.Register("DropCommand", typeof(ICommand), typeof(NotificationOverlay), new PropertyMetadata(null));
    public static readonly DependencyProperty VMailCommandProperty = DependencyProperty.Register("VMailCommand", typeof(ICommand), typeof(NotificationOverlay), new PropertyMetadata(null));
    public static readonly DependencyProperty CopyCommandProperty = DependencyProperty.Register("CopyCommand", typeof(ICommand), typeof(NotificationOverlay), new PropertyMetadata(null));
    /// <summary>
    /// Defaults to Visible, so anything bound to it shows until the host sets Collapsed.
    /// </summary>
    public static readonly DependencyProperty SendToVoicemailVisibilityProperty = DependencyProperty.Register("SendToVoicemailVisibility", typeof(Visibility), typeof(NotificationOverlay), new PropertyMetadata(Visibility.Visible));

    public NotificationOverlay()
    {
        // Loads the markup, so it must run before any named element is used.
        InitializeComponent();
    }

    /// <summary>
    /// The read-only wrapper raises change notifications, but the overlay cannot add or remove
    /// items through it.
    /// </summary>
    public ReadOnlyObservableCollection<BindingCallItem> CallItems
    {
        get => (ReadOnlyObservableCollection<BindingCallItem>)GetValue(CallItemsProperty);
        set => SetValue(CallItemsProperty, value);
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

    public ICommand VMailCommand
    {
        get => (ICommand)GetValue(VMailCommandProperty);
        set => SetValue(VMailCommandProperty, value);
    }

    public ICommand CopyCommand
    {
        get => (ICommand)GetValue(CopyCommandProperty);
        set => SetValue(CopyCommandProperty, value);
    }

    public Visibility SendToVoicemailVisibility
    {
        get => (Visibility)GetValue(SendToVoicemailVisibilityProperty);
        set => SetValue(SendToVoicemailVisibilityProperty, value);
    }
}
