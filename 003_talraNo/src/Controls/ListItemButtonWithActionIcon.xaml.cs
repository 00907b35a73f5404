using System.Windows.Input;
using FontAwesome6;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Controls;

public sealed partial class ListItemButtonWithActionIcon : UserControl
{
    /// <summary>
    /// Defaults to None so the icon area stays empty until a caller sets an icon.
    /// </summary>
    public static readonly DependencyProperty IconProperty = DependencyProperty.Register(nameof(Icon), typeof(EFontAwesomeIcon), typeof(ListItemButtonWithActionIcon), new PropertyMetadata(EFontAwesomeIcon.None));

    /// <summary>
    /// Defaults to an empty string rather than null so the bound label always has text to show.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(ListItemButtonWithActionIcon), new PropertyMetadata(string.Empty));

    /// <summary>
    /// The inner button binds to this command, so its enabled state follows the command's
    /// CanExecute.
    /// </summary>
    public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(ListItemButtonWithActionIcon), new PropertyMetadata(null));

    /// <summary>
    /// Passed unchanged to the command when the button is clicked, and is null unless set.
    /// </summary>
    public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(ListItemButtonWithActionIcon), new PropertyMetadata(null));

    public ListItemButtonWithActionIcon()
    {
        InitializeComponent();
    }

    public EFontAwesomeIcon Icon
    {
        get => (EFontAwesomeIcon)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }
}
