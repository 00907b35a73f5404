/*
 * Flyout menu item that exposes a user name, number and domain as bindable string dependency
 * properties, and stops pointer presses at itself.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace _talraNo.Data.Shell.UI;

public class MyProfileFlyoutMenuItem : MenuFlyoutItem
{
    /// <summary>
    /// Each property is registered on this type with a null default, so an unset value reads back
    /// as null.
    /// </summary>
    public static readonly DependencyProperty UserNameProperty = DependencyProperty.Register(nameof(UserName), typeof(string), typeof(MyProfileFlyoutMenuItem), new PropertyMetadata(default(string)));

    public static readonly DependencyProperty NumberProperty = DependencyProperty.Register(nameof(Number), typeof(string), typeof(MyProfileFlyoutMenuItem), new PropertyMetadata(default(string)));

    public static readonly DependencyProperty DomainProperty = DependencyProperty.Register(nameof(Domain), typeof(string), typeof(MyProfileFlyoutMenuItem), new PropertyMetadata(default(string)));

    public string UserName
    {
        get => (string)GetValue(UserNameProperty);
        set => SetValue(UserNameProperty, value);
    }

    public string Number { get => (string)GetValue(NumberProperty); set => SetValue(NumberProperty, value); }

    public string Domain { get => (string)GetValue(DomainProperty); set => SetValue(DomainProperty, value); }

    /// <summary>
    /// Setting Handled without calling the base handler keeps the press from bubbling to parent
    /// elements.
    /// </summary>
    protected override void OnPointerPressed(PointerRoutedEventArgs e)
    {
        e.Handled = true;
    }
}
