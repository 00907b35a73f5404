/*
 * Keeps one WinUI Frame and moves it between pages. Pages are looked up by string key through the
 * page service, and pop-up windows are handed out by the window manager. NavigateTo stores a
 * clear-navigation flag in Frame.Tag. OnNavigated reads that flag once the frame has navigated
 * and, when it is set, trims the back stack down to the nearest page marked as a root. Subscribers
 * then get the frame's Navigated event through this service.
 */
using System.Diagnostics.CodeAnalysis;
using _talraNo.Attributes;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Util;
using CommunityToolkit.WinUI.UI.Animations;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using WinUIEx;

namespace _talraNo.Data.Shell;

public class NavigationService : INavigationService
{
    private readonly IPageService _pageService;
    private readonly IWindowFamilyManager _windowFactory;

    /// <summary>
    /// Set by the Frame setter, or the first time the Frame getter is read; until then the members
    /// that use this field directly do nothing or return false.
    /// </summary>
    private Frame? _frame;
    
    public event NavigatedEventHandler? Navigated;

    public Frame? Frame
    {
        get
        {
            if (_frame == null)
            {
                // The frame is taken from the main window's content on first use and is subscribed
                // right away, so OnNavigated sees every navigation after that.
                _frame = App.MainWindow.Content as Frame;
                RegisterFrameEvents();
            }

            return _frame;
        }

        set
        {
            // Unsubscribing from the old frame first stops it from raising Navigated through this
            // service once it has been replaced.
            UnregisterFrameEvents();
            _frame = value;
            RegisterFrameEvents();
        }
    }

    /// <summary>
    /// Lets GoBack use _frame without a null check once CanGoBack has returned true.
    /// </summary>
    [MemberNotNullWhen(true, nameof(Frame), nameof(_frame))]
    public bool CanGoBack => Frame != null && Frame.CanGoBack;

    public NavigationService(IPageService pageService, IWindowFamilyManager windowFactory)
    {
        _pageService = pageService;
        _windowFactory = windowFactory;
    }

    private void RegisterFrameEvents()
    {
        if (_frame != null)
        {
            _frame.Navigated += OnNavigated;
        }
    }

    private void UnregisterFrameEvents()
    {
        if (_frame != null)
        {
            _frame.Navigated -= OnNavigated;
        }
    }

    public bool GoBack()
    {
        if (CanGoBack)
        {
            _frame.GoBack();
            return true;
        }

        return false;
    }

    public void CleanChapter(IReadOnlyList<Type> pageCollection)
    {
        if (_frame != null)
        {
            // The matches are copied into an array before any removal, so the BackStack is not
            // changed while it is still being enumerated.
            var pagesForRemove = _frame.BackStack.Where(page => pageCollection.Contains(page.SourcePageType)).ToArray();
            foreach (var page in pagesForRemove)
            {
                _frame.BackStack.Remove(page);
            }
        }
    }

    public bool NavigateTo(string pageKey, object? parameter = null, bool clearNavigation = false)
    {
        if (_frame == null)
        {
            return false;
        }

        var pageType = _pageService.GetPageType(pageKey);

        // Navigating again to the page already shown is skipped unless a parameter is given. For
        // example, a second NavigateTo with the same key and no parameter returns false and leaves
        // the back stack as it was.
        if (_frame.Content?.GetType() != pageType || parameter != null)
        {
            // The flag rides on the frame until OnNavigated reads and resets it after the
            // navigation completes.
            _frame.Tag = clearNavigation;
            return _frame.Navigate(pageType, parameter, WindowUtils.NavigationTransitionInfo);
        }
        
        return false;
    }

    public void ClearBackstackToRoots()
    {
        if (_frame != null)
        {
            ClearBackStack(_frame);
        }
    }

    public async Task<bool> PopupAsync(string pageKey)
    {
        var window = await _windowFactory.GetOrCreateWindowAsync(pageKey);
        if (window != null)
        {
            window.Activate();
            window.BringToFront();
            return true;
        }

        return false;
    }

    private void OnNavigated(object sender, NavigationEventArgs e)
    {
        if (sender is Frame frame)
        {
            // Reading the flag clears it, so back-stack trimming happens once per flagged
            // navigation.
            if ((bool)frame.Tag)
            {
                frame.Tag = false;
                ClearBackStack(frame);
            }
            Navigated?.Invoke(sender, e);
        }
    }

    private static void ClearBackStack(Frame frame)
    {
        // Walks from the newest back-stack entry toward the oldest. It stops at the first page
        // whose NavigateAttribute has GoBack set to false, or when the frame can no longer go
        // back. With a stack of [Root(GoBack=false), A, B], B and A are removed and Root stays.
        for (int i = frame.BackStack.Count - 1; i >= 0; i--)
        {
            if (Attribute.GetCustomAttribute(frame.BackStack[i].SourcePageType, typeof(NavigateAttribute)) is NavigateAttribute attribute 
                && attribute.GoBack == false
                || !frame.CanGoBack)
            {
                break;
            }

            frame.BackStack.RemoveAt(i);
        }
    }

    public void SetListDataItemForNextConnectedAnimation(object item)
    {
        Connected.SetListDataItemForNextConnectedAnimation(Frame, item);
    }
}
