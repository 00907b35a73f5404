// Stand-in for the toolkit's DependencyObject extensions (not served), in the 8.x (CommunityToolkit.WinUI) and 7.x
// (CommunityToolkit.WinUI.UI) namespaces: walk the visual tree for a descendant or ascendant of a type.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;

namespace CommunityToolkit.WinUI
{
    public static class DependencyObjectExtensions
    {
        public static T FindDescendant<T>(this DependencyObject element)
            where T : DependencyObject
        {
            var count = VisualTreeHelper.GetChildrenCount(element);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T found)
                {
                    return found;
                }
                if (child.FindDescendant<T>() is { } descendant)
                {
                    return descendant;
                }
            }
            return null;
        }

        public static T FindAscendant<T>(this DependencyObject element)
            where T : DependencyObject
        {
            for (var parent = VisualTreeHelper.GetParent(element); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is T found)
                {
                    return found;
                }
            }
            return null;
        }
    }
}

namespace CommunityToolkit.WinUI.UI
{
    public static class DependencyObjectExtensions
    {
        public static T FindDescendant<T>(this DependencyObject element)
            where T : DependencyObject => CommunityToolkit.WinUI.DependencyObjectExtensions.FindDescendant<T>(element);

        public static T FindAscendant<T>(this DependencyObject element)
            where T : DependencyObject => CommunityToolkit.WinUI.DependencyObjectExtensions.FindAscendant<T>(element);
    }
}
