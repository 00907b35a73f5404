/*
 * Code-behind for the main shell page: it links view-model streams to window behaviour, sets up
 * the navigation frame and a custom title bar, and turns the window's close button into a hide.
 * While the page is activated it tracks BLF panel size, brings the window forward or opens the
 * dialer on notification requests, runs a one-shot first navigation, colours the caption buttons
 * by theme, and recomputes title-bar input regions. Closing is cancelled and routed to HideWindow.
 * The first ExitApp request runs an ordered shutdown that ends in App.ShutdownAsync. Activation
 * subscriptions are disposed on deactivation; the closing handler and exit pipeline are attached
 * once, in the constructor.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Behaviors;
using _talraNo.Controls;
using _talraNo.Data;
using _talraNo.Data.Dialer;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell.BLF;
using _talraNo.Data.Shell.BLF.UI;
using _talraNo.Data.Shell.UI.Notifications;
using _talraNo.Data.Util;
using _talraNo.Helpers;
using _talraNo.UI;
using DynamicData;
using DynamicData.Alias;
using DynamicData.Binding;
using Microsoft.UI.Input;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using ReactiveUI;
using Serilog;
using Windows.Graphics;

namespace _talraNo.Data.Shell.UI
{
    public sealed partial class ShellPage
    {
        /// <summary>
        /// Resolved from the app service container in the constructor; used for error logging and
        /// by the dialog and notification handler registrations.
        /// </summary>
        private readonly ILogger                _log;
        private readonly ISchedulerProvider     _schedulerProvider;
        private readonly ILocalizationService   _localizationService;
        private readonly IDialogManager         _dialogManager;
        private readonly IDialogFactory         _dialogFactory;

        public ShellPage(ShellVM vm)
        {
            // InitializeComponent must run first so named elements such as NavigationFrame,
            // BlfsPanel and AppTitleBar exist before the code below uses them.
            InitializeComponent();
            ViewModel = vm;
            DataContext = vm;

            _log                 = App.GetService<ILoggerFactory>().Get<ShellPage>();
            _schedulerProvider   = App.GetService<ISchedulerProvider>();
            _dialogManager       = App.GetService<IDialogManager>();
            _localizationService = App.GetService<ILocalizationService>();
            _dialogFactory       = App.GetService<IDialogFactory>();

            // Setup when page is activated.
            // Important when navigating to this page again after being closed
            this.WhenActivated((subscription) =>
            {
                // INFO: Update list ot tab buttons count shown on the screen.
                //       For every change (resize, add/remove tab button, dock/undcok blf to bottom/right)
                //       "blfPanel" page count is sent.
                BlfsPanel.PageSizeStream.Subscribe(pageSize => vm.BlfsVm.SetPageSize(pageSize))
                         .DisposeWith(subscription);

                // notifyOnInitialValue sizes the window for the current panel state as soon as the
                // page activates, not only after the first change.
                vm.BlfsVm.WhenValueChanged(vm => vm.BlfPanel, notifyOnInitialValue: true)
                         .Subscribe(blfPanel => ResizeWindow(blfPanel))
                         .DisposeWith(subscription);

                // ObserveOn moves these calls onto the main scheduler before they touch the window
                // or navigation.
                ViewModel.NotificationManager
                         .BringWindowToFrontStrem
                         .ObserveOn(ViewModel.SchedulerProvider.Main)
                         .Subscribe(_ => ViewModel.AppWindowManager.BringToFrontActive())
                         .DisposeWith(subscription);

                ViewModel.NotificationManager
                         .NavigateToDialer
                         .ObserveOn(ViewModel.SchedulerProvider.Main)
                         .Subscribe(_ => NavigationServiceExt.NavigateToDialer(ViewModel.NavigationService))
                         .DisposeWith(subscription);

                // INFO: If main windows loses focus it may close incoming call overlay,
                //       so when popup is requested bring main window to acive state
                //       event though notification is not enabled.
                ViewModel.NavigationService
                         .NavigationRequestedStream
                         .ObserveOn(ViewModel.SchedulerProvider.Main)
                         .Subscribe(_ => ViewModel.AppWindowManager.BringToFrontActive(),
                                    ex => _log.Error(ex, "Failed to bring the main window to the active state"))
                         .DisposeWith(subscription);

                // Each destination first brings the window forward. Navigation happens only while
                // the frame has no content; that path returns true, and TakeUntil then completes
                // the stream, so later destinations are ignored. While the frame already shows
                // content, false keeps the subscription alive. The bare Subscribe is what drives
                // these side effects.
                ViewModel.NavigateDestinationStream
                         .Select(destination =>
                         {
                             ViewModel.AppWindowManager.BringToFrontActive();

                             if (NavigationFrame?.Content is not null)
                             {
                                 return false;
                             }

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
                         .TakeUntil((done) => done)
                         .Subscribe()
                         .DisposeWith(subscription);

                // Re-colours the title bar caption buttons whenever the selected theme changes.
                ViewModel.ThemeSelector
                         .SelectedThemeStream
                         .ObserveOn(ViewModel.SchedulerProvider.Main)
                         .Subscribe(selectedTheme => App.MainWindow.AppWindow.TitleBar.SetTitleBarButtonsColor(selectedTheme))
                         .DisposeWith(subscription);

                // FromEventPattern attaches the SizeChanged handler on subscribe and detaches it
                // on dispose, so it follows the activation lifetime.
                var appSizeChangedObservable = Observable.FromEventPattern<SizeChangedEventHandler, SizeChangedEventArgs>((handler) => AppTitleBar.SizeChanged += handler,
                                                                                                                          (handler) => AppTitleBar.SizeChanged -= handler)
                                                        .SelectUnit();

                var pageLoaded = Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>((handler) => Loaded += handler,
                                                                                                  (handler) => Loaded -= handler)
                                           .SelectUnit();

                // StartWith(false) gives CombineLatest a back-button value immediately, and
                // DistinctUntilChanged drops repeats so regions are not rebuilt for the same
                // state.
                var isBackButtonEnabled = vm.WhenValueChanged(vm => vm.IsBackEnabled)
                                            .StartWith(false)
                                            .DistinctUntilChanged();

                // Only the first Loaded event counts. Title-bar resizes are observed only after
                // it, because Concat subscribes to them once Take(1) completes. CombineLatest then
                // rebuilds the regions on every resize or back-button change and passes on only
                // the bool.
                pageLoaded.Take(1)
                          .Concat(appSizeChangedObservable)
                          .CombineLatest(isBackButtonEnabled, (_, state) => state)
                          .ObserveOn(ViewModel.SchedulerProvider.Main)
                          .Subscribe(SetRegionsForCustomTitleBar,
                                     error => _log.Error(error, "Title bar setup faild"))
                          .DisposeWith(subscription);
            });

            // Done once per page instance, outside activation, so navigation uses this page's
            // frame.
            ViewModel.NavigationService.Frame = NavigationFrame;
            ViewModel.NavigationViewService.Initialize(NavigationViewControl);

            // With content drawn into the title bar, the passthrough regions from
            // SetRegionsForCustomTitleBar decide which parts stay clickable.
            App.MainWindow.ExtendsContentIntoTitleBar                = true;
            App.MainWindow.AppWindow.TitleBar.PreferredHeightOption = TitleBarHeightOption.Standard;

            // Cancelling the close makes the window's close button hide the app through
            // HideWindow; actual exit goes through ExitApp.
            App.MainWindow.AppWindow.Closing += (_, args) =>
            {
                args.Cancel = true;
                ViewModel.HideWindow.CheckAndExecute(Unit.Default);
            };

            // Take(1) lets only the first exit request run. The async lambda yields a Task per
            // request, and Merge subscribes to it so the steps actually execute in order.
            ViewModel.ExitApp
                     .Take(1)
                     .Select(async _ =>
                     {
                         // INFO: At this point windows that depend on InProgress call have to be closed before active call is dropped.
                         await ViewModel.WindowFamilyManager.CloseAllAsync();

                         // The window is hidden and the tray icon disposed before the call manager
                         // shuts down; the window is closed only after that.
                         ViewModel.AppWindowManager.Hide();
                         TrayIcon.Dispose();

                         await ViewModel.ShutdownCallManager();

                         ViewModel.AppWindowManager.Close();

                         // INFO: Shutdown CCM library and destroy phone object
                         await App.ShutdownAsync();

                         return Unit.Default;
                     })
                     .Merge()
                     .Subscribe();

            // These handlers are registered per activation and removed with the subscriptions when
            // the page deactivates.
            this.WhenActivated(subscriptions =>
            {
                this.RegisterInteractionHandlers(subscriptions);
                this.RegisterNotificationHandler(subscriptions);
            });

        }

        /// <summary>
        /// XamlRoot is passed as a function, so it is read when a handler calls it rather than once
        /// at registration.
        /// </summary>
        private void RegisterInteractionHandlers(CompositeDisposable subscriptions)
        {
            ViewModel.TemporaryStatusSettingsInteraction
                     .RegisterTemporaryStatusSettingsInteractionHandler(() => XamlRoot,
                                                                        _dialogManager,
                                                                        _localizationService)
                     .DisposeWith(subscriptions);

            ViewModel.MonitorConnectionInteraction
                     .RegisterMonitorQualityInteractionHandler(() => XamlRoot,
                                                               _dialogManager)
                     .DisposeWith(subscriptions);

            // The name supplier returns the profile's name when it is non-empty, otherwise its
            // number, otherwise an empty string; for example Name "" and Number "100" give "100".
            ViewModel.DisableMonitorConnectionInteraction
                     .RegisterDisableMonitorQualityInteractionHandler(() => XamlRoot,
                                                                      _dialogManager,
                                                                      _dialogFactory,
                                                                      _localizationService,
                                                                      () => ViewModel.ProfileHeader?.Name is { Length: > 0 } name ? name : ViewModel.ProfileHeader?.Number ?? string.Empty)
                     .DisposeWith(subscriptions);

            ViewModel.AboutDialogInteraction
                     .RegisterDialogInteractionHandler((_) => new AboutDialog() { XamlRoot = XamlRoot },
                                                        _dialogManager)
                     .DisposeWith(subscriptions);
        }

        private void RegisterNotificationHandler(CompositeDisposable subscriptions)
        {
            // Error messages from the view model are shown as in-app popups through
            // PopupNotifier's queue.
            ViewModel.ErrorMessageStream.RegisterInAppNotificationHandler(PopupNotifier.NotificationQueue, _schedulerProvider)
                                        .DisposeWith(subscriptions);
        }

        /// <summary>
        /// Builds the title-bar rectangles that are registered as Passthrough, so they take normal
        /// clicks while the rest of the title bar stays draggable. leftButton is the back-button
        /// state; when true, a fixed rectangle at the window's top-left corner is added too.
        /// </summary>
        private void SetRegionsForCustomTitleBar(bool leftButton)
        {
            // INFO: Get screen scaling and buttons list contained by title bar.
            //       Native minimize and maximize buttons are included in "AppTitleBar" width.
            var scaleAdjustment = AppTitleBar.XamlRoot.RasterizationScale;

            RectInt32  minimize = GetRect(MinimizeButton,  scaleAdjustment);
            RectInt32  panel    = GetRect(PanelButton,     scaleAdjustment);
            // A fixed 40×48 area at the origin, scaled like the rest; at scale 1.5 it becomes
            // 60×72 pixels.
            RectInt32  close    = GetRect(new Windows.Foundation.Rect(0, 0, 40 /*Half of native close button width*/, 48), scaleAdjustment);

            RectInt32[] dragRects = leftButton
                                    ? [close, minimize, panel]
                                    : [minimize, panel];

            // The region list replaces earlier Passthrough rectangles for this window, so each
            // call supplies the full set.
            var nonClientInputSrc = InputNonClientPointerSource.GetForWindowId(App.MainWindow.AppWindow.Id);
            nonClientInputSrc.SetRegionRects(NonClientRegionKind.Passthrough, dragRects);
        }

        private RectInt32 GetRect(FrameworkElement frameworkElement, double scale)
        {
            // TransformToVisual(null) maps the element into window coordinates, so the bounds sit
            // where the element appears in the title bar.
            var bounds = frameworkElement.TransformToVisual(null)
                                         .TransformBounds(new(0, 0, frameworkElement.ActualWidth, frameworkElement.ActualHeight));
            return GetRect(bounds, scale);
        }

        /// <summary>
        /// Scales layout units into pixels and rounds each edge value; X 10.3 at scale 1.25 gives
        /// 12.875, which rounds to 13.
        /// </summary>
        private RectInt32 GetRect(Windows.Foundation.Rect bounds, double scale) => new((int)Math.Round(bounds.X      * scale),
                                                                                       (int)Math.Round(bounds.Y      * scale),
                                                                                       (int)Math.Round(bounds.Width  * scale),
                                                                                       (int)Math.Round(bounds.Height * scale));

        /// <summary>
        /// Returns Visible only when page is a NavigationViewItem whose NavigateTo attached value
        /// is a string equal to pageName. Any other object, a null, or a non-string value gives
        /// Collapsed.
        /// </summary>
        public static Visibility IsSelected(object page, string pageName)
        {
            if (page is NavigationViewItem navItem &&
                navItem?.GetValue(NavigationHelper.NavigateToProperty) is string nav)
            {
                if (nav == pageName)
                {
                    return Visibility.Visible;
                }
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// If the main window is not a MainWindow, the cast yields null and nothing is resized.
        /// </summary>
        private static void ResizeWindow(SidePanelSize blfPanelSize)
        {
            (App.MainWindow as MainWindow)?.ResizeForSidePanel(blfPanelSize);
        }

        #region File dropped event handling
        /// <summary>
        /// Only the Copy operation is accepted. If the source does not allow copying,
        /// AcceptedOperation is left as it was and the drop is not offered.
        /// </summary>
        private void Grid_DragOver(object sender, DragEventArgs e)
        {
            // If the dragged data can be copied, accept it as a copy operation

            if (e.AllowedOperations.HasFlag(Windows.ApplicationModel.DataTransfer.DataPackageOperation.Copy))
            {
                e.AcceptedOperation = Windows.ApplicationModel.DataTransfer.DataPackageOperation.Copy;
            }
        }

        /// <summary>
        /// The try/catch matters because this is async void, so no caller can observe an exception
        /// thrown after an await.
        /// </summary>
        private async void Grid_Drop(object sender, DragEventArgs e)
        {
            try
            {
                var package = e.DataView;
                if (package is null)
                {
                    return;
                }

                var items = await package.GetStorageItemsAsync();
                if (items is null)
                {
                    return;
                }

                // Pass the first dropped provisioning file to the view model
                foreach (var item in items)
                {
                    // Folders and files whose names fail IsProvisioningFile are skipped. The break
                    // stops after the first match, so extra dropped files are ignored.
                    if (item.IsOfType(Windows.Storage.StorageItemTypes.File) &&
                        item as Windows.Storage.IStorageFile is { } file && ProfilesUtils.IsProvisioningFile(file.Name))
                    {
                        // If ViewModel is null, the drop is silently ignored.
                        ViewModel?.AddProvisioningFile.CheckAndExecute(file);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex, "Parsing drop data failed");
            }
        }
        #endregion

        private void CollapseMenuItems_OnClicked(object sender, BehaviorClickedArgs e) => CollapseMenuItems();

        /// <summary>
        /// The menu is collapsed before the dialog opens. The observable returned by
        /// CheckAndExecute is subscribed with no handlers, and its result is not used.
        /// </summary>
        private void ShowAboutDialog_OnClicked(object sender, BehaviorClickedArgs e)
        {
            CollapseMenuItems();

            ViewModel.ShowAboutDialog.CheckAndExecute(Unit.Default).Subscribe();
        }

        /// <summary>
        /// Only top-level entries that are NavigationViewItems are collapsed; other menu entries
        /// are skipped.
        /// </summary>
        private void CollapseMenuItems()
        {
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
            WinUIEx.WindowExtensions.Minimize(App.MainWindow);
        }

        /// <summary>
        /// Returns 180 when alwaysOnTop is true and 0 otherwise.
        /// </summary>
        public static double GetTransformAngle(bool alwaysOnTop)
        {
            if (!alwaysOnTop)
            {
                return 0;
            }

            return 180;
        }
    }
}
