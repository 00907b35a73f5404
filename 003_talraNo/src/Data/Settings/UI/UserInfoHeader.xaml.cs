/*
 * Code-behind for a header control that exposes the user profile view model as a dependency
 * property, so XAML can bind it.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Settings.UI;

public sealed partial class UserInfoHeader : UserControl
{
    /// <summary>
    /// Registered with a null default, so the getter returns null until a value is set.
    /// </summary>
    public static readonly DependencyProperty UserProfileSettingsVmProperty =
        DependencyProperty.Register(nameof(UserProfileSettingsVm), typeof(UserProfileSettingsVm),
            typeof(UserInfoHeader),
            new PropertyMetadata(null));

    public UserProfileSettingsVm UserProfileSettingsVm
    {
        get => (UserProfileSettingsVm)GetValue(UserProfileSettingsVmProperty);
        set => SetValue(UserProfileSettingsVmProperty, value);
    }

    public UserInfoHeader()
    {
        InitializeComponent();
    }
}
