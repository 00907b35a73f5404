/*
 * Makes a toggle button whose checked state follows only its own IsChecked dependency property,
 * never a click. A click flips the base state; the base event handler flips it back to IsChecked
 * and then runs Command with CommandParameter. Changing IsChecked copies the value into the base
 * state and raises this class's own Checked, Unchecked or Indeterminate event. Two flags shared by
 * these paths keep each from re-triggering the other. ReactiveUI observers in the constructor keep
 * CurrentIcon and CurrentTooltipText in step with the checked state.
 */
using _talraNo.UI;
using FontAwesome6;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls.Primitives;
using ReactiveUI;
using System.Windows.Input;

namespace _talraNo.Controls;

public class FontIconToggleButton : ToggleButton
{
    /// <summary>
    /// All three base state events go to one handler, so every user-driven change, including a
    /// three-state cycle to null, is reverted. Only true selects the checked icon and tooltip;
    /// false and null both select the unchecked ones.
    /// </summary>
    public FontIconToggleButton() {
        base.Checked += ToggleButton_CheckedChange;
        base.Unchecked += ToggleButton_CheckedChange;
        base.Indeterminate += ToggleButton_CheckedChange;

        // update the CurrentIcon property whenever something that affects it is changed
        // (the CurrentIcon property just returns the Icon/CheckedIcon we want to display depending on if
        // the toggle button is checked or not)
        this.WhenAnyValue(
            x => x.IsChecked,
            x => x.Icon,
            x => x.CheckedIcon,
            (isChecked, icon, checkedIcon) => isChecked == true ? checkedIcon : icon)
            .BindTo(this, x => x.CurrentIcon);
        // Do the same for tooltip text
        this.WhenAnyValue(
            x => x.IsChecked,
            x => x.TooltipText,
            x => x.CheckedTooltipText,
            (isChecked, tooltip, checkedTooltip) => isChecked == true ? checkedTooltip : tooltip)
            .BindTo(this, x => x.CurrentTooltipText);
    }

    /// <summary>
    /// Hides the base IsChecked with a separate nullable property defaulting to false. Its change
    /// callback is the only path that writes the base state without it being reverted.
    /// </summary>
    public static readonly DependencyProperty IsCheckedProperty =
        DependencyProperty.Register(nameof(IsChecked), typeof(bool?), typeof(FontIconToggleButton), new PropertyMetadata(false, OnIsCheckedPropertyChanged));

    /// <summary>
    /// True while OnIsCheckedPropertyChanged writes base.IsChecked, so the base event that write
    /// raises neither reverts the value nor runs Command.
    /// </summary>
    private bool _propertyUpdating;
    /// <summary>
    /// True while the handler writes base.IsChecked back, so the base event raised by that write is
    /// ignored instead of recursing.
    /// </summary>
    private bool _restoringValue;

    public bool? IsChecked {
        get => (bool?)GetValue(IsCheckedProperty);
        set => SetValue(IsCheckedProperty, value);
    }

    /// <summary>
    /// These hide the base events of the same name and are raised only from
    /// OnIsCheckedPropertyChanged, never directly by a click.
    /// </summary>
    public event RoutedEventHandler? Checked;

    public event RoutedEventHandler? Indeterminate;

    public event RoutedEventHandler? Unchecked;

    /// <summary>
    /// Example: IsChecked is false and the user clicks. The base turns true and raises Checked, and
    /// this handler sets the base back to false. That raises Unchecked, which is skipped because of
    /// _restoringValue, and then the handler passes CommandParameter to Command. The visible state
    /// changes only if something then sets IsChecked.
    /// </summary>
    private void ToggleButton_CheckedChange(object sender, RoutedEventArgs e) {
        if (!_propertyUpdating && !_restoringValue) {
            _restoringValue = true;
            try {
                base.IsChecked = IsChecked;
                Command?.CheckAndExecute(CommandParameter);
            } finally {
                _restoringValue = false;
            }
        }
    }

    /// <summary>
    /// PropertyMetadata needs a static callback, so this one forwards the new value to the
    /// instance.
    /// </summary>
    private static void OnIsCheckedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        ((FontIconToggleButton)d).OnIsCheckedPropertyChanged((bool?)e.NewValue);
    }

    private void OnIsCheckedPropertyChanged(bool? newValue) {
        _propertyUpdating = true;
        try {
            // The base is set first, so handlers of the events below already see the control in
            // the new state.
            base.IsChecked = newValue;
            // Null falls to the default case, so setting IsChecked to null raises Indeterminate.
            switch (newValue) {
                case true:
                    Checked?.Invoke(this, new RoutedEventArgs());
                    break;

                case false:
                    Unchecked?.Invoke(this, new RoutedEventArgs());
                    break;

                default:
                    Indeterminate?.Invoke(this, new RoutedEventArgs());
                    break;
            }
        } finally {
            _propertyUpdating = false;
        }
    }

    /// <summary>
    /// Read on every click; when it is null, a click only reverts the base state.
    /// </summary>
    public ICommand? Command {
        get => (ICommand?)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(FontIconToggleButton), new PropertyMetadata(null));

    public object? CommandParameter {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    public static readonly DependencyProperty CommandParameterProperty =
        DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(FontIconToggleButton), new PropertyMetadata(null));

    /// <summary>
    /// The icon to display when this button is not checked.
    /// </summary>
    public EFontAwesomeIcon Icon {
        get => (EFontAwesomeIcon)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public static readonly DependencyProperty IconProperty =
        DependencyProperty.Register(nameof(Icon), typeof(EFontAwesomeIcon), typeof(FontIconToggleButton), new PropertyMetadata(default(EFontAwesomeIcon)));

    /// <summary>
    /// The icon to display when this button is checked.
    /// </summary>
    public EFontAwesomeIcon CheckedIcon {
        get => (EFontAwesomeIcon)GetValue(CheckedIconProperty);
        set => SetValue(CheckedIconProperty, value);
    }

    public static readonly DependencyProperty CheckedIconProperty =
        DependencyProperty.Register(nameof(CheckedIcon), typeof(EFontAwesomeIcon), typeof(FontIconToggleButton), new PropertyMetadata(default(EFontAwesomeIcon)));

    public string? TooltipText {
        get => (string?)GetValue(TooltipTextProperty);
        set => SetValue(TooltipTextProperty, value);
    }

    public static readonly DependencyProperty TooltipTextProperty =
        DependencyProperty.Register(nameof(TooltipText), typeof(string), typeof(FontIconToggleButton), new PropertyMetadata(null));

    public string? CheckedTooltipText {
        get => (string?)GetValue(CheckedTooltipTextProperty);
        set => SetValue(CheckedTooltipTextProperty, value);
    }

    public static readonly DependencyProperty CheckedTooltipTextProperty =
        DependencyProperty.Register(nameof(CheckedTooltipText), typeof(string), typeof(FontIconToggleButton), new PropertyMetadata(null));

    /// <summary>
    /// Written by the constructor binding from TooltipText or CheckedTooltipText; a null source
    /// passes through as null.
    /// </summary>
    public string? CurrentTooltipText {
        get => (string?)GetValue(CurrentTooltipTextProperty);
        set => SetValue(CurrentTooltipTextProperty, value);
    }

    public static readonly DependencyProperty CurrentTooltipTextProperty =
        DependencyProperty.Register(nameof(CurrentTooltipText), typeof(string), typeof(FontIconToggleButton), new PropertyMetadata(null));

    /// <summary>
    /// Whichever icon should currently be displayed.  This property updates automatically
    /// based on the <see cref="Icon"/>, <see cref="CheckedIcon"/>, and <see cref="IsChecked"/>
    /// properties.
    /// </summary>
    private EFontAwesomeIcon CurrentIcon {
        get => (EFontAwesomeIcon)GetValue(CurrentIconProperty);
        set => SetValue(CurrentIconProperty, value);
    }

    /// <summary>
    /// Private, so its value comes only from the constructor binding.
    /// </summary>
    private static readonly DependencyProperty CurrentIconProperty =
        DependencyProperty.Register(nameof(CurrentIcon), typeof(EFontAwesomeIcon), typeof(FontIconToggleButton), new PropertyMetadata(default(EFontAwesomeIcon)));
}
