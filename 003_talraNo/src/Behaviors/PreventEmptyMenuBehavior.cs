/*
 * Stops a MenuFlyout from showing when none of its items is visible, by hiding it from its Opening
 * event; the handler is added on attach and removed on detach.
 */
using _talraNo.Data.Util;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Xaml.Interactivity;


namespace _talraNo.Behaviors;

internal class PreventEmptyMenuBehavior : Behavior<MenuFlyout>
{
    protected override void OnAttached()
    {
        base.OnAttached();

        AssociatedObject.Opening += AssociatedObject_Opening;
    }

    protected override void OnDetaching()
    {
        AssociatedObject.Opening -= AssociatedObject_Opening;
        base.OnDetaching();
    }

    private void AssociatedObject_Opening(object sender, object e)
    {
        if (sender is not MenuFlyout menu)
        {
            return;
        }

        if (menu.Items.None(item => item.Visibility is Visibility.Visible))
        {
            menu.Hide();
        }
    }
}
