using CommunityToolkit.WinUI.Behaviors;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Behaviors;

/// <summary>
/// Gives the control keyboard focus once it has loaded.
/// </summary>
public sealed class AutoFocusBehavior : BehaviorBase<Control>
{
    protected override void OnAssociatedObjectLoaded()
    {
        AssociatedObject.Focus(Microsoft.UI.Xaml.FocusState.Programmatic);
    }
}
