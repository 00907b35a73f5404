/*
 * Toggle button that swaps its icon and tooltip with its checked state. Callers set the unchecked
 * and checked variants. The constructor derives CurrentIcon and CurrentTooltipText from IsChecked
 * and those pairs through ReactiveUI observables on the dependency properties, recomputing
 * whenever any input changes, so the template needs to bind only to the Current values.
 */
namespace _talraNo.Controls;

using System.Reactive.Linq;
using FontAwesome6;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls.Primitives;
using ReactiveUI;

public class FontIconToggleButton : ToggleButton
{
    public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
        nameof(Icon), typeof(EFontAwesomeIcon), typeof(FontIconToggleButton),
        new PropertyMetadata(default(EFontAwesomeIcon)));

    public static readonly DependencyProperty CheckedIconProperty = DependencyProperty.Register(
        nameof(CheckedIcon), typeof(EFontAwesomeIcon), typeof(FontIconToggleButton),
        new PropertyMetadata(default(EFontAwesomeIcon)));

    public static readonly DependencyProperty TooltipTextProperty = DependencyProperty.Register(
        nameof(TooltipText), typeof(string), typeof(FontIconToggleButton),
        new PropertyMetadata(default(string?)));

    public static readonly DependencyProperty CheckedTooltipTextProperty = DependencyProperty.Register(
        nameof(CheckedTooltipText), typeof(string), typeof(FontIconToggleButton),
        new PropertyMetadata(default(string?)));

    /// <summary>
    /// This is an output property: anything written to it is replaced on the next change of
    /// IsChecked, TooltipText or CheckedTooltipText.
    /// </summary>
    public static readonly DependencyProperty CurrentTooltipTextProperty = DependencyProperty.Register(
        nameof(CurrentTooltipText), typeof(string), typeof(FontIconToggleButton),
        new PropertyMetadata(default(string?)));

    /// <summary>
    /// Icon counterpart of CurrentTooltipText. Only the constructor's binding writes it.
    /// </summary>
    private static readonly DependencyProperty CurrentIconProperty = DependencyProperty.Register(
        nameof(CurrentIcon), typeof(EFontAwesomeIcon), typeof(FontIconToggleButton),
        new PropertyMetadata(default(EFontAwesomeIcon)));

    public FontIconToggleButton()
    {
        // IsChecked is bool?, and null (indeterminate) counts as unchecked. With Icon A and
        // CheckedIcon B, true gives B, while false or null gives A.
        this.WhenAnyValue(x => x.IsChecked, x => x.Icon, x => x.CheckedIcon,
                (isChecked, icon, checkedIcon) => isChecked ?? false ? checkedIcon : icon)
            .BindTo(this, x => x.CurrentIcon);

        // The same selection applies to the text. A null CheckedTooltipText yields a null tooltip
        // while checked, rather than falling back to TooltipText.
        this.WhenAnyValue(x => x.IsChecked, x => x.TooltipText, x => x.CheckedTooltipText,
                (isChecked, tooltip, checkedTooltip) => isChecked ?? false ? checkedTooltip : tooltip)
            .BindTo(this, x => x.CurrentTooltipText);
    }

    public EFontAwesomeIcon Icon {
        get => (EFontAwesomeIcon)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public EFontAwesomeIcon CheckedIcon {
        get => (EFontAwesomeIcon)GetValue(CheckedIconProperty);
        set => SetValue(CheckedIconProperty, value);
    }

    public string? TooltipText {
        get => (string?)GetValue(TooltipTextProperty);
        set => SetValue(TooltipTextProperty, value);
    }

    public string? CheckedTooltipText {
        get => (string?)GetValue(CheckedTooltipTextProperty);
        set => SetValue(CheckedTooltipTextProperty, value);
    }

    public string? CurrentTooltipText {
        get => (string?)GetValue(CurrentTooltipTextProperty);
        set => SetValue(CurrentTooltipTextProperty, value);
    }

    private EFontAwesomeIcon CurrentIcon {
        get => (EFontAwesomeIcon)GetValue(CurrentIconProperty);
        set => SetValue(CurrentIconProperty, value);
    }
}
