/*
 * Hosts the manager panel window's content. Two side frames are loaded once at construction, and a
 * main frame navigates whenever the view model's selected navigation item changes its view. A
 * custom title bar has its padding and click-through region recomputed on load and on resize, but
 * only while the owning window extends content into the title bar. The settings dialog handler is
 * registered per activation and disposed with it. Title bar errors are passed to the asserts
 * service.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.CallForwarding.UI;
using _talraNo.Data.Util;
using _talraNo.UI;
using Destructurama.Attributed;
using DynamicData.Binding;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;
using Serilog;
using Windows.Foundation;
using Windows.Graphics;

#pragma warning disable CS8305

namespace _talraNo.Data.Panel.UI;

public sealed partial class PanelFramePage : PanelFramePageReactive
{
    private readonly Util.IAsserts         _asserts;
    private readonly Serilog.ILogger       _logger;
    private readonly IPanelDialogTracker   _panelDialogTracker;
    /// <summary>
    /// Owning window: its AppWindow supplies the title bar insets and the window id used for
    /// non-client input regions.
    /// </summary>
    private readonly ManagerPanel          _panelWindow;

    public PanelFramePage(ManagerPanel panelWindow)
    {
        InitializeComponent();

        _logger             = App.GetService<Util.ILoggerFactory>().Get<PanelFramePage>();
        _asserts            = App.GetService<Util.IAsserts>();
        _panelDialogTracker = App.GetService<IPanelDialogTracker>();
        _panelWindow        = panelWindow;
        ViewModel           = App.GetReactiveVm<PanelFramePageVm>();

        ActiveCallsPanelFrame.Navigate(typeof(ActiveCallsPage), null, Util.WindowUtils.NavigationTransitionInfo);
        TeamHierarchyPanelFrame.Navigate(typeof(TeamHierarchy.TeamHierarchyPage), null, Util.WindowUtils.NavigationTransitionInfo);

        // Null selections are skipped, and only a change in View triggers navigation, so picking
        // another item with the same View leaves the main frame as it is.
        ViewModel
            .WhenValueChanged(vm => vm.SelectedNavigationItem)
            .WhereNotNull()
            .DistinctUntilChanged(x => x.View)
            .Subscribe(selectedNavigationItem =>
                       {
                           // Receptionist, AllQueue, AllCallsAndAgents and Team all share
                           // AllParticipantsPage; only SpecificQueue maps to its own page.
                           var pageType = selectedNavigationItem.Destination switch
                                          {
                                              PanelNavigationDestination.Receptionist or
                                              PanelNavigationDestination.AllQueue or
                                              PanelNavigationDestination.AllCallsAndAgents or
                                              PanelNavigationDestination.Team => typeof(AllParticipantsPage),
                                              PanelNavigationDestination.SpecificQueue => typeof(SpecificQueueParticipantsPage),
                                              _ => throw new NotImplementedException($"Unknown navigation destination ({selectedNavigationItem.Destination})")
                                          };

                           // Navigation exceptions are logged and swallowed, so one failed
                           // navigation does not end the subscription.
                           try
                           {
                               ManagerPanelFrame.Navigate(pageType, null, Util.WindowUtils.NavigationTransitionInfo);
                           }
                           catch (Exception e)
                           {
                               _logger.Error(e, "Navigation failed");
                           }
                       });

        AppTitleBar.Loaded += AppTitleBar_Loaded;
        AppTitleBar.SizeChanged += AppTitleBar_SizeChanged;

        TitleBarTextBlock.Text = "Manager Panel";

        // Registering inside WhenActivated ties the handler's lifetime to activation. The dialog
        // is built on this page's XamlRoot, and its four view model flags are copied into
        // UpdatedPanelSettings.
        this.WhenActivated(subscriptions =>
        {
            ViewModel.SettingsInteraction.RegisterPanelDialogInteractionHandler(_ => new PanelSettingsDialog(XamlRoot),
                                                                         dialog => new UpdatedPanelSettings(dialog.ViewModel.UseCompactView,
                                                                                                            dialog.ViewModel.ShowTeamHierarchy,
                                                                                                            dialog.ViewModel.ShowUnregisteredExtensions,
                                                                                                            dialog.ViewModel.SortExtensionsByNumber),
                                                                         null,
                                                                         _panelDialogTracker)
                      .DisposeWith(subscriptions);
        });
    }

    /// <summary>
    /// With the main frame shown, the expanded view takes row 3 with span 1; without it, it starts
    /// at row 2 with span 2, so it ends on row 3 either way.
    /// </summary>
    private int GetExpandedViewRow(bool showMainFrame) => showMainFrame ? 3 : 2;
    private int GetExpandedViewRowSpan(bool showMainFrame) => showMainFrame ? 1 : 2;

    /// <summary>
    /// Insets and the navigation bounds change with the window size, so the regions are rebuilt on
    /// every resize as well as on load.
    /// </summary>
    private void AppTitleBar_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        if (_panelWindow.ExtendsContentIntoTitleBar)
            SetRegionsForCustomTitleBar();
    }

    private void AppTitleBar_Loaded(object sender, RoutedEventArgs e)
    {
        if (_panelWindow.ExtendsContentIntoTitleBar)
            SetRegionsForCustomTitleBar();
    }

    /// <summary>
    /// AppWindow insets are physical pixels, so they are divided by the rasterization scale to size
    /// the padding columns in XAML units. For example, a RightInset of 138 at scale 1.5 gives a
    /// 92-unit column. An invalid inset returns before any column or region is changed.
    /// </summary>
    private void SetRegionsForCustomTitleBar()
    {
        try
        {
            var scaleAdjustment = AppTitleBar.XamlRoot.RasterizationScale;

            if (!GetPaddingWidth(false, _panelWindow.AppWindow.TitleBar.RightInset, scaleAdjustment, out var rightPaddingWidth))
                return;

            if (!GetPaddingWidth(true, _panelWindow.AppWindow.TitleBar.LeftInset, scaleAdjustment, out var leftPaddingWidth))
                return;

            RightPaddingColumn.Width = new GridLength(rightPaddingWidth);
            LeftPaddingColumn.Width  = new GridLength(leftPaddingWidth);

            // TransformToVisual(null) gives the navigation control's bounds relative to the window
            // content, in XAML units.
            var transformBounds = TitleBarNavigation.TransformToVisual(null)
                                                    .TransformBounds(new Rect(0, 0, TitleBarNavigation.ActualWidth, TitleBarNavigation.ActualHeight));

            var rectTransform = GetRect(transformBounds, scaleAdjustment);

            // Marks the navigation area as passthrough so clicks there reach the control instead
            // of acting as title bar drag input.
            InputNonClientPointerSource.GetForWindowId(_panelWindow.AppWindow.Id).SetRegionRects(NonClientRegionKind.Passthrough, [rectTransform]);
        }
        catch (Exception e)
        {
            _asserts.NeverHappens(e, "Unexpected error occurred during changing title bar's insets");
        }
    }

    /// <summary>
    /// Padding is the inset divided by scale. A negative, NaN or infinite result is rejected and
    /// logged. A scale of zero yields infinity, or NaN for a zero inset, so it is rejected too.
    /// </summary>
    private bool GetPaddingWidth(bool isLeft, double insetWidth, double scaleAdjustment, out double paddingWidth)
    {
        bool IsValidPaddingWidth(double width)
        {
            if (width < 0)
                return false;

            return !double.IsNaN(width) && !double.IsInfinity(width);
        }

        paddingWidth = insetWidth / scaleAdjustment;

        if (IsValidPaddingWidth(paddingWidth))
            return true;

        _logger.Error("{TitleBarPaddingPosition} padding width is invalid. RightInset={TitleBarInset}, scaleAdjustment={TitleBarScaleAdjustment}, PaddingWidth={TitleBarPaddingWidth}",
                      isLeft ? "Left" : "Right",
                      insetWidth,
                      scaleAdjustment,
                      paddingWidth);

        return false;
    }

    /// <summary>
    /// Converts XAML-unit bounds back to physical pixels, rounding each part separately. For
    /// example, X 10.3 at scale 1.25 gives 12.875, which becomes 13.
    /// </summary>
    private static RectInt32 GetRect(Rect bounds, double scale)
    {
        var rect = new RectInt32((int)Math.Round(bounds.X      * scale),
                                 (int)Math.Round(bounds.Y      * scale),
                                 (int)Math.Round(bounds.Width  * scale),
                                 (int)Math.Round(bounds.Height * scale));

        return rect;
    }
}
