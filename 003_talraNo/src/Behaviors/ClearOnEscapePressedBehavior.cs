/*
 * Clears a TextBox when Escape is pressed with no modifier keys. The handler is hooked once the
 * TextBox has loaded and unhooked in Uninitialize. Marking the accelerator event handled stops
 * further accelerator processing for that key press.
 */
using CommunityToolkit.WinUI.UI.Behaviors;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Windows.System;

namespace _talraNo.Behaviors;

public class ClearOnEscapePressedBehavior : BehaviorBase<TextBox>
{
    protected override void OnAssociatedObjectLoaded()
    {
        AssociatedObject.ProcessKeyboardAccelerators += AssociatedObject_ProcessKeyboardAccelerators;
    }

    protected override bool Uninitialize()
    {
        AssociatedObject.ProcessKeyboardAccelerators -= AssociatedObject_ProcessKeyboardAccelerators;
        return true;
    }

    private void AssociatedObject_ProcessKeyboardAccelerators(UIElement sender, ProcessKeyboardAcceleratorEventArgs args)
    {
        // The exact match on None means Shift+Escape or Ctrl+Escape leaves the text alone.
        if (args.Key == VirtualKey.Escape && args.Modifiers == VirtualKeyModifiers.None)
        {
            if (sender is TextBox textBox)
            {
                textBox.Text = string.Empty;
                args.Handled = true;
            }
        }
    }
}
