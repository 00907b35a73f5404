/*
 * Drives page navigation in the app's main Frame and publishes what happens as reactive streams.
 * NavigateTo resolves a page key to a type through the page service. It then updates the arguments
 * of the page already shown, navigates the frame, or refreshes the page. The clear-navigation flag
 * rides on Frame.Tag until the frame raises Navigated and OnNavigated handles it: that handler
 * trims the back stack, notifies the shared view model context and pushes the new page type and
 * argument into the subjects. Frame events are hooked when the frame is first read or replaced,
 * and popups are handed to the window family manager.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Shell.Navigation;
using _talraNo.Data.Shell.Navigation.SharedViewModels;
using _talraNo.Data.Util;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using ReactiveUI;
using Serilog;

namespace _talraNo.Data.Shell;

public class NavigationService : INavigationService
{
    private readonly ILogger _logger;
    private readonly IPageService _pageService;
    private readonly IWindowFamilyManager _windowFactory;
    private readonly IAsserts _asserts;
    private readonly ISharedViewModelContext _sharedViewModelContext;

    /// <summary>
    /// Null until the Frame property takes the main window's content or a frame is assigned.
    /// </summary>
    private Frame _frame;

    /// <summary>
    /// Seeded with null, which CurrentPageTypeStream filters out.
    /// </summary>
    private readonly BehaviorSubject<Type> _currentPageTypeSubj = new(null);
    /// <summary>
    /// Seeded with null and exposed unfiltered by CurrentPageAndArgStream, so subscribers receive
    /// null before the first navigation.
    /// </summary>
    private readonly BehaviorSubject<(Type, object)?> _currentPageAndArgTypeSubj = new(null);

    private readonly Subject<Type> _navigationRequestedSubject = new();

    public event NavigatedEventHandler Navigated;

    public Frame Frame
    {
        get
        {
            // On first read, takes the main window's content if it is a Frame and hooks its
            // events; if the content is not a Frame the field stays null and the lookup repeats on
            // the next read.
            if(_frame == null)
            {
                _frame = App.MainWindow.Content as Frame;
                RegisterFrameEvents();
            }
            return _frame;
        }
        set
        {
            // Unhooks the old frame first, so it no longer drives this service and a reassigned
            // frame is not registered twice.
            UnregisterFrameEvents();
            _frame = value;
            RegisterFrameEvents();
        }
    }

    /// <summary>
    /// Reading Frame here may trigger the lazy lookup; the attribute tells nullable analysis that
    /// Frame and _frame are non-null when this returns true.
    /// </summary>
    [MemberNotNullWhen(true, nameof(Frame), nameof(_frame))]
    public bool CanGoBack => Frame != null && Frame.CanGoBack;

    public NavigationService(IPageService pageService, IWindowFamilyManager windowFactory, IAsserts asserts, ILoggerFactory loggerFactory,
        ISharedViewModelContext sharedViewModelContext)
    {
        _logger = loggerFactory.Get<NavigationService>();
        _pageService = pageService;
        _windowFactory = windowFactory;
        _asserts = asserts;
        _sharedViewModelContext = sharedViewModelContext;

        // AutoConnect(1) connects on the first subscriber and then stays connected, so any later
        // subscriber at once gets the latest page type.
        CurrentPageTypeStream =
            _currentPageTypeSubj
                .WhereNotNull()
                .Replay(1)
                .AutoConnect(1);

        // RefCount keeps the subject subscription only while there are subscribers; a new
        // subscriber gets the last request replayed.
        NavigationRequestedStream = _navigationRequestedSubject
            .Replay(1)
            .RefCount();
    }

    private void RegisterFrameEvents()
    {
        if(_frame != null)
        {
            _frame.Navigated += OnNavigated;
            _frame.NavigationFailed += OnNavigationFailed;
        }
    }

    private void UnregisterFrameEvents()
    {
        if(_frame != null)
        {
            _frame.Navigated -= OnNavigated;
            _frame.NavigationFailed -= OnNavigationFailed;
        }
    }

    public bool GoBack()
    {
        if(CanGoBack)
        {
            // The field is set at this point because CanGoBack has read the Frame property, which
            // fills it.
            _frame.GoBack();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Removes every back stack entry whose page type is in the given list, wherever it sits; an
    /// empty list removes nothing.
    /// </summary>
    public void CleanChapter(IReadOnlyList<Type> pageCollection)
    {
        // Reads the field, so it does not trigger the lazy frame lookup.
        if(_frame == null)
            return;

        // Copied to an array first because removing from BackStack while enumerating it would
        // break the enumeration.
        var pagesToRemove = _frame.BackStack
            .Where(page => pageCollection.Contains(page.SourcePageType))
            .ToArray();
        foreach (var page in pagesToRemove)
        {
            _frame.BackStack.Remove(page);
        }
    }

    public bool NavigateTo(string pageKey, object parameter = null, bool clearNavigation = false)
    {
        // Checks the field, not the Frame property, so the main window's frame is only used once
        // it has been read or assigned.
        if(_frame == null)
        {
            _logger.Warning("No frame");
            return false;
        }

        var pageType = _pageService.GetPageType(pageKey);

        // Publishes the requested page type when the block is left, on every return path and after
        // the frame call.
        using(Disposable.Create(() => _navigationRequestedSubject.OnNext(pageType)))
        {
            // Same page type already shown and able to take new arguments: they are passed in
            // without creating a new page or back stack entry.
            if(_frame.Content is IArgsUpdatablePage argsUpdatablePage && _frame.Content?.GetType() == pageType)
            {
                _logger.Verbose("Update args of page '{PageName}'", pageType.Name);
                argsUpdatablePage.OnArgsUpdate(parameter);
                return true; // args is updated "on the spot", no need to re-navigate
            }

            // Navigates when the type differs, or when it matches but a parameter is given; e.g.
            // page A shown, request A with null goes on to the refresh check, while A with 5
            // navigates again.
            if(_frame.Content?.GetType() != pageType || parameter is not null)
            {
                // The flag travels on Tag to OnNavigated, which reads it when the frame raises
                // Navigated.
                _frame.Tag = clearNavigation;
                _logger.Verbose("Navigate to '{PageName}' page (clr={ClearNavigation})", pageType.Name, clearNavigation);
                var navigated = _frame.Navigate(pageType, parameter, WindowUtils.NavigationTransitionInfo);
                if(!navigated)
                {
                    _logger.Warning("Navigation to '{PageName}' page failed", pageType.Name);
                }

                return navigated; // standard navigation
            }

            // Same type and null parameter: only a refreshable page does anything; otherwise the
            // request is skipped and false returned.
            if(_frame.Content is IRefreshablePage pgWithRefresh)
            {
                _logger.Verbose("Refresh '{PageName}' page", pageType.Name);
                pgWithRefresh.Refresh();
                return true; // no navigation, just re-call page-specific Refresh method
            }

            _logger.Warning("Navigation to '{PageName}' skipped", pageType.Name);
            return false;
        }
    }

    public IObservable<Type> CurrentPageTypeStream { get; }

    public IObservable<Type> NavigationRequestedStream { get; }

    public IObservable<(Type, object)?> CurrentPageAndArgStream => _currentPageAndArgTypeSubj;

    public void ClearBackstackToRoots()
    {
        if(_frame != null)
        {
            ClearBackStack(_frame);
        }
    }

    public async Task<bool> PopupAsync(string pageKey)
    {
        // A null window means none could be got, and the method returns false.
        var window = await _windowFactory.GetOrCreateWindowAsync(pageKey);
        if(window != null)
        {
            window.Activate();
            window.BringToFront();
            return true;
        }
        return false;
    }

    private void OnNavigated(object sender, NavigationEventArgs e)
    {
        if(sender is Frame frame)
        {
            // Reads the flag NavigateTo stored and resets it at once, so a later navigation such
            // as GoBack does not clear the stack again.
            var clearNavigation = (bool)frame.Tag;
            frame.Tag = false;
            if(clearNavigation)
            {
                // Runs after the new page was entered, so the page just left is on top of the back
                // stack and is the first trimmed.
                ClearBackStack(frame);
            }

            if (e.Content is Page)
            {
                _logger.Verbose("OnNavigated to {PageType}, clearNavigation={ClearNavigation}", e.SourcePageType.Name, clearNavigation);
                // The shared view model context is notified before either subject emits.
                OnNavigatedTo(e.Content);
                _currentPageAndArgTypeSubj.OnNext((e.SourcePageType, e.Parameter));

            }
            else
            {
                _asserts.NeverHappens("Content must be a page");
            }

            // Outside listeners are raised last, after trimming and after the streams were
            // updated.
            Navigated?.Invoke(sender, e);
        }
    }

    // The page navigated to: the shared view models not associated with it are dropped before the
    // page type is published.
    private void OnNavigatedTo(object page)
    {
        _sharedViewModelContext.OnNavigateToView(page);
        _currentPageTypeSubj.OnNext(page.GetType());
    }

    private void OnNavigationFailed(object sender, NavigationFailedEventArgs e)
    {
        _logger.Fatal(e.Exception, "Navigation failed - {@NavigationFailedArgs}", e);
        // Logged as fatal and rethrown wrapped, so a failed navigation always surfaces as an
        // exception.
        throw new Exception("Navigation must never fail", e.Exception);
    }

    // Removes back stack entries from the top until an entry whose NavigateAttribute disallows going back
    private static void ClearBackStack(Frame frame)
    {
        // Walks from the newest entry down; entries without the attribute are removed. Example:
        // stack [Home (GoBack=false), List, Details] loses Details and List, then stops at Home,
        // which stays.
        for(var i = frame.BackStack.Count - 1; i >= 0; i--)
        {
            var attribute = Attribute.GetCustomAttribute(frame.BackStack[i].SourcePageType,
                typeof(Attributes.NavigateAttribute)) as Attributes.NavigateAttribute;
            // Reached root, stop removing
            if(attribute is { GoBack: false } || !frame.CanGoBack)
                break;

            frame.BackStack.RemoveAt(i);
        }
    }
}
