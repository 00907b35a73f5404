/*
 * Lets a TextBox capture a hotkey combination into the bound Keys setting and report input errors
 * through Error. Accelerator processing turns an in-range key pressed with a modifier into a new
 * HotKeySetting tagged with OptionType and marks the event handled. PreviewKeyDown separately sets
 * Error to a resource key when Ctrl or Alt is missing or the key is out of range, and clears it
 * otherwise; losing focus clears it too. All three handlers are added on attach and removed on
 * detach.
 */
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using CommunityToolkit.WinUI.UI.Behaviors;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System.Windows.Input;
using Windows.System;
using Windows.UI.Core;

namespace _talraNo.Behaviors;

public class HotKeysPressedBehavior : BehaviorBase<TextBox>
{
    public static readonly DependencyProperty KeysProperty = DependencyProperty.Register(
        nameof(Keys),
        typeof(HotKeySetting),
        typeof(HotKeysPressedBehavior),
        new PropertyMetadata(default(HotKeySetting)));


    public static readonly DependencyProperty ErrorProperty = DependencyProperty.Register(
        nameof(Error),
        typeof(string),
        typeof(HotKeysPressedBehavior),
        new PropertyMetadata(default(string)));

    public static readonly DependencyProperty OptionTypeProperty = DependencyProperty.Register(
        nameof(OptionType),
        typeof(HotKeyOptionType),
        typeof(HotKeysPressedBehavior),
        new PropertyMetadata(default));

    public HotKeySetting Keys
    {
        get => (HotKeySetting)GetValue(KeysProperty);
        set => SetValue(KeysProperty, value);
    }

    public string Error
    {
        get => (string)GetValue(ErrorProperty);
        set => SetValue(ErrorProperty, value);
    }

    public HotKeyOptionType OptionType
    {
        get => (HotKeyOptionType)GetValue(OptionTypeProperty);
        set => SetValue(OptionTypeProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();

        AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
        AssociatedObject.LostFocus += AssociatedObject_LostFocus;
        AssociatedObject.ProcessKeyboardAccelerators += AssociatedObject_ProcessKeyboardAccelerators;
    }

    private void AssociatedObject_LostFocus(object sender, RoutedEventArgs e)
    {
        Error = string.Empty;
    }

    private void AssociatedObject_ProcessKeyboardAccelerators(UIElement sender, ProcessKeyboardAcceleratorEventArgs args)
    {
        // Any modifier other than None qualifies here, while the PreviewKeyDown check looks only
        // at Ctrl and Alt.
        if (HotKeyUtils.IsKeyInRange(args.Key) && args.Modifiers is not VirtualKeyModifiers.None)
        {
            args.Handled = true;
            // Handling the event keeps the combination from reaching other accelerators; Keys is
            // replaced with a new setting rather than changed in place.
            Keys = new HotKeySetting(args.Key, args.Modifiers, OptionType);
        }
    }

    private void AssociatedObject_PreviewKeyDown(object sender, KeyRoutedEventArgs e)
    {
        // Modifier state is read from the current thread's keyboard source, with Alt queried as
        // VirtualKey.Menu.
        var isAltDown = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Menu).HasFlag(CoreVirtualKeyStates.Down);
        var isCtrlDown = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Control).HasFlag(CoreVirtualKeyStates.Down);

        if (HotKeyUtils.IsKeyInRange(e.Key) && (isCtrlDown || isAltDown))
        {
            Error = string.Empty;
            return;
        }

        // Without Ctrl or Alt the missing-modifier key is shown; past this check a modifier is
        // held but the key was out of range, so the next line asks for the second part.
        if (!(isCtrlDown || isAltDown))
        {
            Error = "t_ShouldStartWithModifier/Text";
            return;
        }

        Error = "t_TypeSecondCommandPart/Text";

    }

    protected override void OnDetaching()
    {

        AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
        AssociatedObject.LostFocus -= AssociatedObject_LostFocus;
        AssociatedObject.ProcessKeyboardAccelerators -= AssociatedObject_ProcessKeyboardAccelerators;
        base.OnDetaching();
    }
}
