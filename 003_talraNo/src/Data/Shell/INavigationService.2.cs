/*
 * Declares frame-based navigation to pages named by string key, with optional history clearing and
 * a bool-returning popup. It exposes a Navigated event, CanGoBack and a settable, nullable Frame.
 */
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace _talraNo.Data.Shell;

public interface INavigationService
{
    event NavigatedEventHandler Navigated;

    bool CanGoBack { get; }

    Frame? Frame { get; set; }

    void CleanChapter(IReadOnlyList<Type> pageCollection);

    bool NavigateTo(string pageKey, object? parameter = null, bool clearNavigation = false);

    void ClearBackstackToRoots();

    Task<bool> PopupAsync(string pageKey);

    bool GoBack();
    void SetListDataItemForNextConnectedAnimation(object item);
}
