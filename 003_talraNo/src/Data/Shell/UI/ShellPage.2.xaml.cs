/*
 * Connects a WinUI shell page to its view model, so that streams from the view model drive the
 * window's navigation, size, title bar and shutdown. While the page is active, the subscriptions
 * do several jobs. They forward the side panel's page size and resize the window when that panel
 * changes. They bring the window to front and perform the first navigation. They also recolor the
 * title bar buttons and recompute its passthrough regions. The constructor gives the navigation
 * service its frame, turns window closing into hiding, and chains the exit request into a staged
 * shutdown. Drag-and-drop adds a dropped provisioning file.
 */
using System;
using System.Threading.Tasks;
using _talraNo.Controls;
using _talraNo.Views;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Imaging;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DynamicData.Binding;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.Graphics;
using Windows.UI;
using H.NotifyIcon;
using Microsoft.UI.Input;
using Microsoft.UI.Windowing;
using _talraNo.Helpers;
using _talraNo.Data;
using _talraNo.Data.Util;
using _talraNo.Behaviors;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell.BLF;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Shapes;
using Serilog;
using Windows.UI.WebUI;
using WinUIEx;

namespace _talraNo.Data.Shell.UI;

public sealed partial class ShellPage : ShellPageReactive
{
    private readonly ILogger _log;

    public ShellPage(ShellVM vm)
    {
        this.InitializeComponent();
        // The view model is assigned before WhenActivated so that the activation block and the
        // code after it can use ViewModel.
        ViewModel = vm;
        DataContext = vm;
        _log = App.GetService<ILoggerFactory>().Get<ShellPage>();

        this.WhenActivated(subscription =>
        {
            BlfsPanel.PageSizeStream.Subscribe(pageSize => vm.BlfsVm.SetPageSize(pageSize)).DisposeWith(subscription);

            // Every change of BlfPanel resizes the main window through ResizeWindow.
            vm.BlfsVm
                .WhenValueChanged(vm => vm.BlfPanel)
                .Subscribe(blfPanel => ResizeWindow(blfPanel))
                .DisposeWith(subscription);

            ViewModel.NotificationManager.BringWindowToFrontStrem
                .ObserveOn(ViewModel.SchedulerProvider.Main)
                .Subscribe(_ => ViewModel.AppWindowManager.BringToFrontActive())
                .DisposeWith(subscription);

            ViewModel.NotificationManager.NavigateToDialer
                .ObserveOn(ViewModel.SchedulerProvider.Main)
                .Subscribe(_ => ViewModel.NavigationService.NavigateToDialer())
                .DisposeWith(subscription);

            // Each destination first brings the window to front. Navigation happens only while the
            // frame has no content, and the handler then returns true. TakeUntil passes that true
            // and completes, so this stream navigates at most once. Destinations that arrive after
            // the frame already has content only bring the window to front.
            ViewModel.NavigateDestinationStream.Select(destination =>
                {
                    ViewModel.AppWindowManager.BringToFrontActive();
                    if (NavigationFrame?.Content != null) return false;
                    switch (destination)
                    {
                        case NavigateDestination.Login:
                            ViewModel.NavigationService.NavigateToLoginPage();
                            break;
                        case NavigateDestination.Profiles:
                            ViewModel.NavigationService.NavigateToProfilesListPage();
                            break;
                        case NavigateDestination.Dialer:
                            ViewModel.NavigationService.NavigateToDialer();
                            break;
                    }
                    return true;
                })
                .TakeUntil(done => done)
                .Subscribe()
                .DisposeWith(subscription);
            
            ViewModel.ThemeSelector.SelectedThemeStream
                .ObserveOn(ViewModel.SchedulerProvider.Main)
                .Subscribe(selectedTheme =>
                {
                    WindowUtils.SetTitleBarButtonsColor(App.MainWindow.AppWindow.TitleBar, selectedTheme);
                })
                .DisposeWith(subscription);
            
            // Despite its name, this fires on every size change of the custom title bar, not on a
            // load.
            var onLoad = Observable
                .FromEventPattern<SizeChangedEventHandler, SizeChangedEventArgs>(
                    handler => AppTitleBar.SizeChanged += handler,
                    handler => AppTitleBar.SizeChanged -= handler)
                .SelectUnit();

            var onContentLoaded = Observable
                .FromEventPattern<RoutedEventHandler, RoutedEventArgs>(
                    handler => this.Loaded += handler,
                    handler => this.Loaded -= handler)
                .SelectUnit();

            // StartWith(false) gives CombineLatest an initial back state, so regions are set on
            // load even if IsBackEnabled never changes.
            var isBackEnabled = vm
                .WhenValueChanged(vm => vm.IsBackEnabled)
                .StartWith(false)
                .DistinctUntilChanged();

            // The regions are first set on the page's first Loaded event. After that they are
            // recomputed on each title bar resize and each back-state change, with the latest back
            // state as the argument.
            Observable.CombineLatest(
                    onContentLoaded.Take(1).Concat(onLoad),
                    isBackEnabled,
                    (_, state) => state)
                .ObserveOn(ViewModel.SchedulerProvider.Main)
                .Subscribe(SetRegionsForCustomTitleBar, error => _log.Error(error, "Title bar setup faild"))
                .DisposeWith(subscription);
        });
        
        // The frame and the NavigationView are handed to the services here in the constructor, so
        // they are in place before any activation stream navigates.
        ViewModel.NavigationService.Frame = NavigationFrame;
        ViewModel.NavigationViewService.Initialize(NavigationViewControl);
        
        // With content extended into the title bar, the caption area would swallow clicks on the
        // custom buttons unless SetRegionsForCustomTitleBar marks them as passthrough.
        App.MainWindow.ExtendsContentIntoTitleBar = true;
        App.MainWindow.AppWindow.TitleBar.PreferredHeightOption = TitleBarHeightOption.Standard;
        App.MainWindow.AppWindow.Closing += (sender, args) =>
        {
            // Closing the window is cancelled and replaced by hiding; the app only ends through
            // ExitApp.
            args.Cancel = true;
            ViewModel.HideWindow.Execute(Unit.Default);
        };

        // Because Take(1) follows the first Do, only the first exit request hides the windows and
        // disposes the tray icon. The final Do then closes the windows and shuts the app down for
        // each value the ShutdownCallManager observable emits.
        ViewModel.ExitApp
            .Do(_ =>
            {
                ViewModel.WindowFamilyManager.HideAll();
                ViewModel.AppWindowManager.Hide();
                TrayIcon.Dispose();
            })
            .Take(1)
            .SwitchMap(_ => ViewModel.ShutdownCallManager())
            .Do(_ =>
            {
                ViewModel.WindowFamilyManager.ExitApp();
                ViewModel.AppWindowManager.Close();
                App.Shutdown();
            })
            .Subscribe();
    }
    
    /// <summary>
    /// leftButton carries IsBackEnabled. When it is true, the top-left 40x48 area also becomes
    /// passthrough, so clicks there reach the page instead of dragging the window. At a scale of
    /// 1.5 that area becomes 60x72 physical pixels.
    /// </summary>
    private void SetRegionsForCustomTitleBar(bool leftButton)
    {
        double scaleAdjustment = AppTitleBar.XamlRoot.RasterizationScale;

        RectInt32 minimizeButtonRect = GetRect(MinimizeButton, scaleAdjustment);
        RectInt32 panelButtonRect = GetRect(PanelButton, scaleAdjustment);

        RectInt32 dragZone = GetRect(new Rect(0, 0, 40, 48), scaleAdjustment);

        var rectangles = leftButton ?
            new[] { dragZone, minimizeButtonRect, panelButtonRect }
            : new []{ minimizeButtonRect, panelButtonRect };

        InputNonClientPointerSource.GetForWindowId(App.MainWindow.AppWindow.Id).SetRegionRects(
            NonClientRegionKind.Passthrough, rectangles);
    }

    private RectInt32 GetRect(FrameworkElement frameworkElement, double scale)
    {
        // Transforming to the null visual gives bounds relative to the window content root, in
        // device-independent units.
        var bounds = frameworkElement.TransformToVisual(null).TransformBounds(new Rect(0,0, frameworkElement.ActualWidth, frameworkElement.ActualHeight));
        return GetRect(bounds, scale);
    }

    /// <summary>
    /// Converts DIP bounds to physical pixels by scaling and rounding each field. For example, X
    /// 12.3 at scale 1.25 gives 15.375, which rounds to 15.
    /// </summary>
    private RectInt32 GetRect(Rect bounds, double scale)
    {
        return new RectInt32(
            _X: (int)Math.Round(bounds.X * scale),
            _Y: (int)Math.Round(bounds.Y * scale),
            _Width: (int)Math.Round(bounds.Width * scale),
            _Height: (int)Math.Round(bounds.Height * scale)
        );
    }

    /// <summary>
    /// Returns Collapsed only when page is a NavigationViewItem whose NavigateTo attached value
    /// equals pageName. Any other input, including null, yields Visible.
    /// </summary>
    public static Visibility IsSelected(object page, string pageName)
    {
        if (page is NavigationViewItem item && 
            item?.GetValue(NavigationHelper.NavigateToProperty) is string itemPage && 
            itemPage == pageName)
        {
            return Visibility.Collapsed;
        }
        
        return Visibility.Visible;
    }

    /// <summary>
    /// Does nothing unless the main window is a MainWindow.
    /// </summary>
    private static void ResizeWindow(SidePanelSize blfPanelSize)
    {
        (App.MainWindow as MainWindow)?.ResizeForSidePanel(blfPanelSize);
    }

    private async Task ShowAboutDialogAsync()
    {
        if (ViewModel is null)
            return;
        
        // In WinUI 3 a ContentDialog needs a XamlRoot to know which window to show in.
        var dialog = new AboutDialog
        {
            XamlRoot = XamlRoot
        };
        await dialog.ShowAsync();
    }

    private void Grid_DragOver(object sender, DragEventArgs e)
    {
        // Every drag is offered Copy; the Drop handler filters out files that do not qualify.
        e.AcceptedOperation = DataPackageOperation.Copy;
    }

    /// <summary>
    /// Any failure while reading or handling the drop is caught and logged, so it cannot escape
    /// this async void handler.
    /// </summary>
    private async void Grid_Drop(object sender, DragEventArgs e)
    {
        try
        {
            var items = await e.DataView.GetStorageItemsAsync();

            if (items is null)
                return;
            
            // Skips folders and names that are not provisioning files, then adds only the first
            // match and stops.
            foreach (var storageItem in items)
            {
                if (!storageItem.IsOfType(Windows.Storage.StorageItemTypes.File))
                    continue;

                if (storageItem is not Windows.Storage.IStorageFile file ||
                    !ProfilesUtils.IsProvisioningFile(file.Name))
                    continue;
                
                ViewModel?.AddProvisioningFile.Execute(file);
                break;
            }
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Parsing drop data faild");
        }
    }

    private void CollapseMenuItems_OnClicked(object sender, BehaviorClickedArgs e)
    {
        CollapseMenuItems();
    }

    private async void ShowAboutDialog_OnClicked(object sender, BehaviorClickedArgs e)
    {
        // Menus are collapsed before the dialog opens, so no expanded item stays open behind it.
        CollapseMenuItems();
        await ShowAboutDialogAsync();
    }

    private void CollapseMenuItems()
    {
        // Only top-level NavigationViewItems are collapsed; other kinds of menu entries are
        // skipped.
        foreach (var item in NavigationViewControl.MenuItems)
        {
            if (item is NavigationViewItem navItem)
            {
                NavigationViewControl.Collapse(navItem);
            }
        }
    }

    private void MinimizeButton_Click(object sender, RoutedEventArgs e)
    {
        App.MainWindow.Minimize();
    }
}
