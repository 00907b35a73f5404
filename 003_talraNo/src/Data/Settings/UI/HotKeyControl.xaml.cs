/*
 * Hosts one hotkey setting in the settings UI. Keys and OptionType are dependency properties, so
 * markup can bind to them. Error is a plain field-backed property that reports its changes through
 * INotifyPropertyChanged. The delete button clears Keys, so a two-way binding on it receives null.
 */
using _talraNo.Behaviors;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace _talraNo.Data.Settings.UI;

public sealed partial class HotKeyControl : UserControl, INotifyPropertyChanged
{
    public static readonly DependencyProperty KeysProperty =
        DependencyProperty.Register(nameof(Keys), typeof(HotKeySetting), typeof(HotKeyControl), new PropertyMetadata(null));
    public HotKeySetting Keys
    {
        get => (HotKeySetting)GetValue(KeysProperty);
        set => SetValue(KeysProperty, value);
    }

    /// <summary>
    /// Defaults to HotKeyOptionType.None when the host leaves it unset.
    /// </summary>
    public static readonly DependencyProperty OptionTypeProperty =
        DependencyProperty.Register(nameof(OptionType), typeof(HotKeyOptionType), typeof(HotKeyControl), new PropertyMetadata(HotKeyOptionType.None));
    public HotKeyOptionType OptionType
    {
        get => (HotKeyOptionType)GetValue(OptionTypeProperty);
        set => SetValue(OptionTypeProperty, value);
    }

    private string error = string.Empty;
    public string Error
    {
        get => error; set
        {
            error = value;
            // The name is passed explicitly, though CallerMemberName would already supply "Error"
            // inside this setter.
            NotifyPropertyChanged("Error");
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    public HotKeyControl()
    {
        InitializeComponent();
    }

    private void DeleteButton_Click(object sender, RoutedEventArgs e)
    {
        // Null marks the cleared state, and the getter's cast returns null without throwing.
        Keys = null;
    }
}
