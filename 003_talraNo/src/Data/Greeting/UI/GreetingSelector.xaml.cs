/*
 * A WinUI user control that only holds bindable state and commands for choosing a greeting file
 * and acting on it. Its values are a profile type, the list of options, the chosen file, status
 * text, two flags and six ICommand slots, all stored as dependency properties so a host page can
 * bind them. The control runs none of the actions itself: the commands stay null until a host
 * supplies them. The constructor only loads the XAML markup.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace _talraNo.Data.Greeting.UI;

public sealed partial class GreetingSelector : UserControl
{
    /// <summary>
    /// Each property is registered under its own nameof and with GreetingSelector as owner, which
    /// is what makes it bindable from XAML. Bindings call SetValue directly and skip the CLR
    /// wrapper, so logic added to a wrapper's setter would not run for bound updates.
    /// </summary>
    public static readonly DependencyProperty ProfileTypeProperty = DependencyProperty.Register(nameof(ProfileType), typeof(GreetingProfileType), typeof(GreetingSelector), new PropertyMetadata(null));
    public GreetingProfileType? ProfileType
    {
        // The getter uses as rather than a cast, so an unset property, whose default is null, or a
        // stored value of another type reads as null instead of throwing.
        get => GetValue(ProfileTypeProperty) as GreetingProfileType?;
        set => SetValue(ProfileTypeProperty, value);
    }

    public static readonly DependencyProperty IsComboBoxEnabledProperty = DependencyProperty.Register(nameof(IsComboBoxEnabled), typeof(bool), typeof(GreetingSelector), new PropertyMetadata(false));
    public bool IsComboBoxEnabled
    {
        get => (bool)GetValue(IsComboBoxEnabledProperty);
        set => SetValue(IsComboBoxEnabledProperty, value);
    }

    public static readonly DependencyProperty FileProperty = DependencyProperty.Register(nameof(File), typeof(GreetingItem), typeof(GreetingSelector), new PropertyMetadata(null));
    public GreetingItem? File
    {
        // Unlike ProfileType, this is a direct cast, so a stored value that is not a GreetingItem
        // throws InvalidCastException instead of reading as null.
        get => (GreetingItem) GetValue(FileProperty);
        set => SetValue(FileProperty, value);
    }

    /// <summary>
    /// The default is the shared empty read-only collection, so before a host binds a list the
    /// getter returns an empty collection rather than null.
    /// </summary>
    public static readonly DependencyProperty OptionsProperty = DependencyProperty.Register(nameof(Options), typeof(ReadOnlyObservableCollection<GreetingItem>), typeof(GreetingSelector), new PropertyMetadata(ReadOnlyObservableCollection<GreetingItem>.Empty));
    public ReadOnlyObservableCollection<GreetingItem> Options
    {
        get => (ReadOnlyObservableCollection<GreetingItem>)GetValue(OptionsProperty);
        set => SetValue(OptionsProperty, value);
    }

    public static readonly DependencyProperty StatusTextProperty = DependencyProperty.Register(nameof(StatusText), typeof(string), typeof(GreetingSelector), new PropertyMetadata(string.Empty));
    public string StatusText
    {
        get => (string)GetValue(StatusTextProperty);
        set => SetValue(StatusTextProperty, value);
    }

    /// <summary>
    /// Like IsComboBoxEnabled, this defaults to false until a host sets or binds it.
    /// </summary>
    public static readonly DependencyProperty IsRecordVisibleProperty = DependencyProperty.Register(nameof(IsRecordVisible), typeof(bool), typeof(GreetingSelector), new PropertyMetadata(false));
    public bool IsRecordVisible
    {
        get => (bool)GetValue(IsRecordVisibleProperty);
        set => SetValue(IsRecordVisibleProperty, value);
    }

    /// <summary>
    /// The command properties share one pattern. Each defaults to null, and the control only passes
    /// along whatever ICommand the host provides.
    /// </summary>
    public static readonly DependencyProperty DeleteCommandProperty = DependencyProperty.Register(nameof(DeleteCommand), typeof(ICommand), typeof(GreetingSelector), new PropertyMetadata(null));
    public ICommand DeleteCommand
    {
        get => (ICommand)GetValue(DeleteCommandProperty);
        set => SetValue(DeleteCommandProperty, value);
    }

    public static readonly DependencyProperty UploadCommandProperty = DependencyProperty.Register(nameof(UploadCommand), typeof(ICommand), typeof(GreetingSelector), new PropertyMetadata(null));
    public ICommand UploadCommand
    {
        get => (ICommand)GetValue(UploadCommandProperty);
        set => SetValue(UploadCommandProperty, value);
    }

    public static readonly DependencyProperty RecordCommandProperty = DependencyProperty.Register(nameof(RecordCommand), typeof(ICommand), typeof(GreetingSelector), new PropertyMetadata(null));
    public ICommand RecordCommand
    {
        get => (ICommand)GetValue(RecordCommandProperty);
        set => SetValue(RecordCommandProperty, value);
    }

    public static readonly DependencyProperty DownloadCommandProperty = DependencyProperty.Register(nameof(DownloadCommand), typeof(ICommand), typeof(GreetingSelector), new PropertyMetadata(null));
    public ICommand DownloadCommand
    {
        get => (ICommand)GetValue(DownloadCommandProperty);
        set => SetValue(DownloadCommandProperty, value);
    }

    public static readonly DependencyProperty RevealInExplorerCommandProperty = DependencyProperty.Register(nameof(RevealInExplorerCommand), typeof(ICommand), typeof(GreetingSelector), new PropertyMetadata(null));
    public ICommand RevealInExplorerCommand
    {
        get => (ICommand)GetValue(RevealInExplorerCommandProperty);
        set => SetValue(RevealInExplorerCommandProperty, value);
    }

    public static readonly DependencyProperty RecordViaCallCommandProperty = DependencyProperty.Register(nameof(RecordViaCallCommand), typeof(ICommand), typeof(GreetingSelector), new PropertyMetadata(null));
    public ICommand RecordViaCallCommand
    {
        get => (ICommand)GetValue(RecordViaCallCommandProperty);
        set => SetValue(RecordViaCallCommandProperty, value);
    }

    public GreetingSelector()
    {
        // Loads the markup for this control. Bindings declared in it to the properties above start
        // working once this call returns.
        InitializeComponent();
    }
}
