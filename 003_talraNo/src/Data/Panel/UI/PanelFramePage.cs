/*
 * Hosts the manager panel's content: a reactive page whose view model comes from the app, with one
 * frame fixed on the active calls page and another frame that follows the view model's selected
 * navigation item to the matching participants page. It also lays out the custom title bar.
 * Whenever the title bar loads or resizes while the window extends content into it, the page sizes
 * its padding columns to the window's caption-button insets and marks the navigation area as
 * clickable.
 */
using System;
using System.CodeDom.Compiler;
using System.Reactive.Linq;
using _talraNo.Data.Util;
using DynamicData;
using DynamicData.Binding;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using ReactiveUI;
using Serilog;

namespace _talraNo.Data.Panel.UI;

/// <summary>
/// Empty class that fixes the generic ReactivePage to this page's view model, so the partial page
/// below derives from a non-generic type.
/// </summary>
public class PanelFramePageReactive : ReactivePage<PanelFramePageVm>
{

}

public sealed partial class PanelFramePage : PanelFramePageReactive
{
    private readonly ILogger _logger;
    private readonly ManagerPanel _panelWindow;

    public PanelFramePage(ManagerPanel panelWindow)
    {
        // ViewModel must be assigned before the subscription further down, because that
        // subscription reads it.
        ViewModel = App.GetReactiveVm<PanelFramePageVm>();
        _panelWindow = panelWindow;
        this.WhenActivated(_ => { });
        InitializeComponent();
        _logger = App.GetService<ILoggerFactory>().Get<ManagerPanel>();

        //Navigate to default screen
        ActiveCallsPanelFrame.Navigate(pageType: typeof(ActiveCallsPage), parameter: null, infoOverride: WindowUtils.NavigationTransitionInfo);

        //Subscribe on screen navigation
        ViewModel.WhenValueChanged(vm => vm.SelectedNavigationItem)
            .WhereNotNull()
            .DistinctUntilChanged(x => x.View)
            .Subscribe(selectedNavigationItem =>
            {
                // Only non-null selections whose View differs from the previous selection reach
                // here, so choosing another item with the same View does not navigate again.
                try
                {
                    // All and AllQueue both open AllParticipantsPage, SpecificQueue opens
                    // SpecificQueueParticipantsPage, and no parameter is passed to any of them.
                    // Any other value throws, and the catch below logs it, so the frame stays on
                    // its current page.
                    switch (selectedNavigationItem.Destination)
                    {
                        case PanelNavigationDestination.All:
                            ManagerPanelFrame.Navigate(pageType: typeof(AllParticipantsPage), parameter: null, infoOverride: WindowUtils.NavigationTransitionInfo);
                            break;
                        case PanelNavigationDestination.AllQueue:
                            ManagerPanelFrame.Navigate(pageType: typeof(AllParticipantsPage), parameter: null, infoOverride: WindowUtils.NavigationTransitionInfo);
                            break;
                        case PanelNavigationDestination.SpecificQueue:
                            ManagerPanelFrame.Navigate(pageType: typeof(SpecificQueueParticipantsPage), parameter: null, infoOverride: WindowUtils.NavigationTransitionInfo);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(selectedNavigationItem));
                    }
                }
                catch (Exception exception)
                {
                    _logger.Error(exception, "Navigation faild");
                }
            });
        // Both handlers act only while the window extends content into the title bar.
        AppTitleBar.Loaded += AppTitleBar_Loaded;
        AppTitleBar.SizeChanged += AppTitleBar_SizeChanged;
        TitleBarTextBlock.Text = "Manager Panel";
    }

    private void AppTitleBar_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        if (_panelWindow.ExtendsContentIntoTitleBar)
        {
            // Update drag region if the size of the title bar changes.
            SetRegionsForCustomTitleBar();
        }
    }

    private void AppTitleBar_Loaded(object sender, RoutedEventArgs e)
    {
        if (_panelWindow.ExtendsContentIntoTitleBar)
        {
            // Set the initial interactive regions.
            SetRegionsForCustomTitleBar();
        }
    }

    // Leave room at left and right they are occupied by minimize, maximize buttons
    private void SetRegionsForCustomTitleBar()
    {
        // Get the rasterization scale for the monitor the window is on
        double scaleAdjustment = AppTitleBar.XamlRoot.RasterizationScale;

        //Right Inset
        RightPaddingColumn.Width = new GridLength(_panelWindow.AppWindow.TitleBar.RightInset / scaleAdjustment);

        //Left Inset
        LeftPaddingColumn.Width = new GridLength(_panelWindow.AppWindow.TitleBar.LeftInset / scaleAdjustment);

        // Get the region for the buttons and make it non client so the user can interact with it such as the back button.
        var titleBarNavigationBounds = GetRect(TitleBarNavigation.TransformToVisual(null).
                                TransformBounds(new Windows.Foundation.Rect(0, 0,
                                                        TitleBarNavigation.ActualWidth,
                                                        TitleBarNavigation.ActualHeight)),
                                                scaleAdjustment);

        // Get the app window Id to pass to the SetRegionsRects method
        var windowId = _panelWindow.AppWindow.Id;

        // The padding columns above divide the physical-pixel insets by the scale, so a 138 px
        // inset at scale 1.5 becomes a 92-unit column. The navigation bounds go the other way,
        // into physical pixels, because this API takes physical coordinates.
        InputNonClientPointerSource nonClientInputSrc = InputNonClientPointerSource.GetForWindowId(windowId);

        // Passthrough lets pointer input reach the navigation controls instead of dragging the
        // window. Each call passes a single rectangle sized to the current layout.
        nonClientInputSrc.SetRegionRects(NonClientRegionKind.Passthrough, [titleBarNavigationBounds]);
    }

    /// <summary>
    /// Converts effective-pixel bounds to physical pixels by rounding each field on its own. At
    /// scale 1.5, X 10.3 becomes 15.45 and then 15, and Width 40 becomes 60.
    /// </summary>
    private static Windows.Graphics.RectInt32 GetRect(Windows.Foundation.Rect bounds, double scale)
    {
        return new Windows.Graphics.RectInt32(
            _X: (int)Math.Round(bounds.X * scale),
            _Y: (int)Math.Round(bounds.Y * scale),
            _Width: (int)Math.Round(bounds.Width * scale),
            _Height: (int)Math.Round(bounds.Height * scale)
        );
    }
}
