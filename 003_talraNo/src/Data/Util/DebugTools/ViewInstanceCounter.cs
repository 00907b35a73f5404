using _talraNo.Data.Util.DebugTools;
using Microsoft.UI.Xaml;

// In the root namespace: the views' code-behinds in every folder call this.InitInstanceCounter() without a using.
namespace _talraNo;

/// <summary>
/// Counts a view (page, dialog, control) in the debug window's instance counters, as the view models count
/// themselves: created with the view, disposed when it is unloaded.
/// </summary>
public static class ViewInstanceCounter
{
    public static void InitInstanceCounter<T>(this T view) where T : FrameworkElement
    {
        var counter = new InstanceCounter<T>();
        view.Unloaded += (_, _) => counter.Dispose();
    }

    public static void InitInstanceCounter<T>(this T view, T self) where T : FrameworkElement => self.InitInstanceCounter();
}
