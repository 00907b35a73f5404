/*
 * A user control that stores a communication item, an executable flag, a command and a command
 * parameter as dependency properties, so a hosting view can set them by binding or styling. No
 * change callbacks are registered, so nothing in this code reacts when the values change; they are
 * only stored and read back through the wrapper properties.
 */
using FontAwesome6;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Windows.Input;
using WinRT;

namespace _talraNo.Controls;

public sealed partial class CommunicationItemControl : UserControl
{
    /// <summary>
    /// Registered with a null default, so Item stays null until a binding or caller sets it.
    /// </summary>
    public static readonly DependencyProperty ItemProperty =
        DependencyProperty.Register(nameof(Item), typeof(Data.Contacts.CommunicationItem), typeof(CommunicationItemControl), new PropertyMetadata(null));

    /// <summary>
    /// Defaults to false; the getter's cast to bool depends on this default never being null.
    /// </summary>
    public static readonly DependencyProperty IsExecutableProperty =
        DependencyProperty.Register(nameof(IsExecutable), typeof(bool), typeof(CommunicationItemControl), new PropertyMetadata(false));

    public static readonly DependencyProperty ExecuteCommandProperty =
        DependencyProperty.Register(nameof(ExecuteCommand), typeof(ICommand), typeof(CommunicationItemControl), new PropertyMetadata(null));

    /// <summary>
    /// Despite the plural name, this holds a single object of any type, null by default.
    /// </summary>
    public static readonly DependencyProperty ExecuteCommandParametersProperty =
        DependencyProperty.Register(nameof(ExecuteCommandParameters), typeof(object), typeof(CommunicationItemControl), new PropertyMetadata(null));

    public Data.Contacts.CommunicationItem Item
    {
        get => (Data.Contacts.CommunicationItem)GetValue(ItemProperty);
        set => SetValue(ItemProperty, value);
    }

    public bool IsExecutable
    {
        get => (bool)GetValue(IsExecutableProperty);
        set => SetValue(IsExecutableProperty, value);
    }

    public ICommand ExecuteCommand
    {
        get => (ICommand)GetValue(ExecuteCommandProperty);
        set => SetValue(ExecuteCommandProperty, value);
    }

    public object ExecuteCommandParameters
    {
        get => GetValue(ExecuteCommandParametersProperty);
        set => SetValue(ExecuteCommandParametersProperty, value);
    }


    public CommunicationItemControl()
    {
        // Loads the control's markup; named elements from the markup are only usable after this
        // call.
        InitializeComponent();
    }
}
