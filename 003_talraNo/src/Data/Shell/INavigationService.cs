/*
 * Page navigation over a WinUI Frame. It navigates by page key with an optional parameter, goes
 * back, clears the backstack, and shows popups. It also streams the current page type and its
 * argument.
 */
using System.Reactive;
using _talraNo.Data.Util;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace _talraNo.Data.Shell;

public interface INavigationService
{
    #region Fields and Properties

    event NavigatedEventHandler? Navigated;

    bool CanGoBack { get; }

    Frame? Frame { get; set; }

    #endregion

    #region Methods

    void CleanChapter(IReadOnlyList<Type> pageCollection);

    /// <summary>
    /// Returns a bool; parameter and clearNavigation are optional and default to null and false.
    /// </summary>
    bool NavigateTo(string pageKey, object? parameter = null, bool clearNavigation = false);

    void ClearBackstackToRoots();

    Task<bool> PopupAsync(string pageKey);

    bool GoBack();

    #endregion

    IObservable<Type> CurrentPageTypeStream { get; }

    IObservable<Type> NavigationRequestedStream { get; }

    /// <summary>
    /// The tuple is nullable, so the stream can emit no current page.
    /// </summary>
    IObservable<(Type Type, object? Parameter)?> CurrentPageAndArgStream { get; }
}
