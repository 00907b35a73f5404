/*
 * Keeps a key-to-page-type table, filled once by ConfigurePages from the constructor and read by
 * GetPageType, with every access taken under a lock on the dictionary.
 */
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Shell;

public partial class PageService : IPageService
{
    private readonly Dictionary<string, Type> _pages = new();

    public PageService()
    {
        ConfigurePages();
    }

    public Type GetPageType(string key)
    {
        Type? pageType;
        lock (_pages)
        {
            if (!_pages.TryGetValue(key, out pageType))
            {
                // An unknown key throws instead of returning null.
                throw new ArgumentException($"Page not found: {key}. Did you forget to call PageService.Configure?");
            }
        }

        return pageType;
    }

    /// <summary>
    /// Configures the XAML pages (PageService.Windows.cs); off Windows there are none.
    /// </summary>
    partial void ConfigurePages();

    private void Configure<V>()
        where V : Page
    {
        lock (_pages)
        {
            // The key is the page class's full name, so a page type Home in namespace A.B gets the
            // key "A.B.Home". Registering the same type twice fails at the key check.
            var key = typeof(V).FullName!;
            if (_pages.ContainsKey(key))
            {
                throw new ArgumentException($"The key {key} is already configured in PageService");
            }

            var type = typeof(V);
            if (_pages.ContainsValue(type))
            {
                throw new ArgumentException($"This type is already configured with key {_pages.First(p => p.Value == type).Key}");
            }

            _pages.Add(key, type);
        }
    }
}
