using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;

namespace _talraNo.Attached;

public sealed class TooltipOnTrim : DependencyObject
{
    private const string AddTooltipPropertyName = "AddTooltip";

    /// <summary>
    /// Marks the tooltips created here, so one set by other code can be told apart.
    /// </summary>
    private static readonly object TAG = new object();

    public static readonly DependencyProperty AddTooltipProperty =
        DependencyProperty.RegisterAttached(
            AddTooltipPropertyName,
            typeof(bool),
            typeof(TooltipOnTrim),
            new PropertyMetadata(false, OnChanged));

    public static void SetAddTooltip(DependencyObject obj, bool enabled)
    {
        obj.SetValue(AddTooltipProperty, enabled);
    }

    public static bool GetAddTooltip(DependencyObject obj)
    {
        return (bool)obj.GetValue(AddTooltipProperty);
    }

    private static void OnChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
    {
        // Only TextBlock exposes IsTextTrimmed, which drives when the tooltip is enabled.
        if (sender is not TextBlock textBlock)
        {
            throw new Exception($"Using of \"{nameof(TooltipOnTrim)}\" is allowed only with {nameof(TextBlock)} controls");
        }

        bool newValue;
        if (args.NewValue is bool newValueBool)
        {
            newValue = newValueBool;
        }
        else
        {
            throw new Exception($"Only boolean values are allowed for the property \"{AddTooltipPropertyName}\"");
        }

        // A tooltip lacking TAG belongs to other code; the method throws instead of replacing it.
        var currentTooltipService = ToolTipService.GetToolTip(textBlock) as ToolTip;
        if (currentTooltipService is not null)
        {
            if (currentTooltipService.Tag != TAG)
            {
                throw new Exception("Tooltip is overridden by user");
            }
        }

        // Already in the requested state, so nothing changes.
        if (currentTooltipService is not null && newValue || currentTooltipService is null && !newValue)
        {
            return;
        }

        if (!newValue)
        {
            ToolTipService.SetToolTip(textBlock, null);
            return;
        }

        var tt = new TextBlock
        {
            TextWrapping = TextWrapping.WrapWholeWords
        };

        // A OneWay binding keeps the tooltip text in step with later Text changes.
        tt.SetBinding(
            TextBlock.TextProperty,
            new Binding
            {
                Source = textBlock,
                Path = new PropertyPath(nameof(textBlock.Text)),
                Mode = BindingMode.OneWay
            });

        var tooltip = new ToolTip
        {
            Content = tt,
            Tag = TAG,
        };

        // The tooltip is enabled only while the text is trimmed, so untrimmed labels show none.
        tooltip.SetBinding(
            Control.IsEnabledProperty,
            new Binding
            {
                Source = textBlock,
                Path = new PropertyPath(nameof(textBlock.IsTextTrimmed)),
                Mode = BindingMode.OneWay
            });

        ToolTipService.SetToolTip(textBlock, tooltip);
    }
}
