using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;

namespace _talraNo.UI;

public static class DependencyObjectExtensions
{
    /// <summary>
    /// Depth-first search of the visual tree; returns the first element of type T whose Name
    /// matches, or null.
    /// </summary>
    public static T? FindChild<T>(this DependencyObject parent, string childName)
        where T : DependencyObject
    {
        ArgumentNullException.ThrowIfNull(parent, nameof(parent));
        ArgumentException.ThrowIfNullOrWhiteSpace(childName, nameof(childName));

        var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
        for (var i = 0; i < childrenCount; i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);

            // A T without the name, or one that is not a FrameworkElement, is skipped but its
            // children are still searched.
            if (child is T asT)
            {
                if ((child as FrameworkElement)?.Name == childName)
                    return asT;
            }

            var childOfChild = FindChild<T>(child, childName);
            if (childOfChild != null)
                return childOfChild;
        }

        return null;
    }
}
