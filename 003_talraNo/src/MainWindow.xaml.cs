/*
 * Sets up the application's main window at a fixed default size, widens it to make room for a side
 * panel, and pulls it back toward the screen work area when widened. It follows the view model's
 * AlwaysOnTop value: switching it on saves the current position and docks the window near the
 * top-right of the work area, and switching it off moves the window back to the saved spot. It
 * also connects the global dialogs view model's number-validation and error interactions to
 * dialogs shown on this window's XamlRoot in the current theme. After each resize or pin change
 * the height goes back to the default unless the window is maximized.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Shell.BLF;
using _talraNo.Data.Shell.Dialogs;
using _talraNo.Data.Util;
using _talraNo.Themes;
using _talraNo.UI;
using DynamicData.Binding;
using Microsoft.UI.Windowing;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Windows.Graphics;
using WinRT.Interop;
using WinUIEx;

namespace _talraNo;

public sealed partial class MainWindow : WindowEx
{
    private const int FRAME_MARGIN = 4;

    private const int MARGIN_BLF = 2;
    private const int DEFAULT_WIDTH = 364;
    private const int DEFAULT_HEIGHT = 640;

    /// <summary>
    /// The extended widths add the side panel sizes from GetSidePanelSize plus MARGIN_BLF: 364 + 64
    /// + 2 = 430 for Small and 364 + 114 + 2 = 480 for Normal.
    /// </summary>
    private const int EXTENDED_WIDTH_SMALL = DEFAULT_WIDTH + 64 + MARGIN_BLF;
    private const int EXTENDED_WIDTH_NORMAL = DEFAULT_WIDTH + 114 + MARGIN_BLF;
    /// <summary>
    /// This is the pixel gap kept between the window and the work-area edges when docking top-right
    /// or when pulling the window back on screen.
    /// </summary>
    private const int MARGIN = 10;
    private readonly MainWindowVm _vm;

    /// <summary>
    /// This holds the position saved when always-on-top is switched on. It stays null until then,
    /// or if the app window could not be found.
    /// </summary>
    private WindowPosition? _previousSizeAndPosition;

    public MainWindow()
    {
        Title = Windows.ApplicationModel.Package.Current.DisplayName;
        TaskBarIcon = Icon.FromFile("Assets/Images/MainWindowIcon.ico");

        this.PersistenceId = "SoftPhoneMainWindow";
        _vm = App.GetService<MainWindowVm>();
        InitializeComponent();

        _vm.WhenValueChanged(vm => vm.AlwaysOnTop)
            .Subscribe(SetAlwaysOnTopMode);

        ResetDefaultHeight();
        BindingDialogWindows();
    }

    private static void BindingDialogWindows()
    {
        var dialogs = App.GetService<IGlobalDialogsVm>();
        var themeService = App.GetService<IThemeSelector>();
        var dialogManager = App.GetService<IDialogManager>();

        // Each request builds a new NumberValidationDialog for its input, and that dialog's
        // DialogResult becomes the interaction's output.
        dialogs.ToE164NumberDialog.RegisterDialogInteractionHandler(
            input => new NumberValidationDialog(input)
            {
                RequestedTheme = themeService.GetCurrentTheme(),
                XamlRoot = App.MainWindow.Content.XamlRoot
            },
            dialog => dialog.DialogResult,
            dialogManager
        );

        dialogs.ErrorDialog.RegisterHandler(async context =>
        {
            // The dialog can only be shown on the window's XamlRoot. When that is null the
            // interaction still receives an output, the default result, so the caller gets an
            // answer.
            if (App.MainWindow.Content.XamlRoot != null)
            {
                var dlg = new ErrorDialog(context.Input)
                {
                    RequestedTheme = themeService.GetCurrentTheme(),
                    XamlRoot = App.MainWindow.Content.XamlRoot
                };
                
                await dlg.ShowAsync();
                context.SetOutput(dlg.DialogResult);
            }
            else
            {
                context.SetOutput(SimpleDialogResult.Default());
            }
        });
    }

    /// <summary>
    /// These numbers are also built into the EXTENDED_WIDTH constants, so both must change
    /// together. Enum values not listed here throw.
    /// </summary>
    public static int GetSidePanelSize(SidePanelSize sidePanel)
    {
        return sidePanel switch
        {
            SidePanelSize.None => 0,
            SidePanelSize.Normal => 114,
            SidePanelSize.Small => 64,
            _ => throw new NotImplementedException()
        };
    }

    /// <summary>
    /// Only the widening branches check the screen fit. Returning to DEFAULT_WIDTH shrinks the
    /// window and cannot push its right edge further out.
    /// </summary>
    public void ResizeForSidePanel(SidePanelSize sidePanel)
    {
        switch (sidePanel)
        {
            case SidePanelSize.Small:
                Width = EXTENDED_WIDTH_SMALL;
                EnsureWindowFitsTheScreen();
                break;
            case SidePanelSize.Normal:
                Width = EXTENDED_WIDTH_NORMAL;
                EnsureWindowFitsTheScreen();
                break;
            case SidePanelSize.None:
                Width = DEFAULT_WIDTH;
                break;
            default:
                throw new NotImplementedException();
        }

        ResetDefaultHeight();
    }

    private void SetAlwaysOnTopMode(bool alwaysOnTop)
    {
        this.SetIsAlwaysOnTop(alwaysOnTop);

        if (alwaysOnTop)
        {
            // The position is saved before docking so that switching off can return here. Each
            // switch-on overwrites the saved value.
            _previousSizeAndPosition = GetSizeAndPos();
            if (GetTopRightCornerPosition() is { } sizeAndPos) Move(sizeAndPos);
        }
        else
        {
            // If nothing was saved, the window stays where it is.
            if (_previousSizeAndPosition is { } sizeAndPos) Move(sizeAndPos);
        }

        ResetDefaultHeight();
    }

    private void ResetDefaultHeight()
    {
        // A maximized window keeps its current height.
        if (WindowState != WindowState.Maximized) Height = DEFAULT_HEIGHT;
    }

    private void Move(WindowPosition sizeAndPos)
    {
        // Only the position changes; the current Width and Height are passed back unchanged.
        this.MoveAndResize(sizeAndPos.TopLeftCorner.X, sizeAndPos.TopLeftCorner.Y, Width, Height);
    }

    private WindowPosition? GetSizeAndPos()
    {
        var windowId = Microsoft.UI.Win32Interop.GetWindowIdFromWindow(WindowNative.GetWindowHandle(this));
        return AppWindow.GetFromWindowId(windowId) is { } appWindow
            ? new WindowPosition(appWindow.Position)
            : null;
    }

    private DisplayArea? GetDisplayArea()
    {
        var windowId = Microsoft.UI.Win32Interop.GetWindowIdFromWindow(WindowNative.GetWindowHandle(this));
        return AppWindow.GetFromWindowId(windowId) is { }
            ? DisplayArea.GetFromWindowId(windowId, DisplayAreaFallback.Primary)
            : null;
    }

    private WindowPosition? GetTopRightCornerPosition()
    {
        var windowId = Microsoft.UI.Win32Interop.GetWindowIdFromWindow(WindowNative.GetWindowHandle(this));
        // The single var pattern just binds the current position and copies it with a new X and Y.
        // The right edge lands MARGIN pixels inside the work area's right edge, and the top sits
        // MARGIN below its top. For example, a work area at X 0 with width 1920 and a 364-wide
        // window give X = 1920 - 364 - 10 = 1546 and Y = 10.
        PointInt32? corner = AppWindow.GetFromWindowId(windowId) is { } appWindow
            && DisplayArea.GetFromWindowId(windowId, DisplayAreaFallback.Primary) is { } displayArea
            ? appWindow.Position switch
            {
                var position =>
                    position with
                        {
                            X = displayArea.WorkArea.X + displayArea.WorkArea.Width - appWindow.Size.Width - MARGIN,
                            Y = displayArea.WorkArea.Y + MARGIN
                        }
            }
            : null;
        return corner != null ? new WindowPosition(corner.Value) : null;
    }

    private void EnsureWindowFitsTheScreen()
    {
        var windowId = Microsoft.UI.Win32Interop.GetWindowIdFromWindow(WindowNative.GetWindowHandle(this));
        if (AppWindow.GetFromWindowId(windowId) is not { } window)
            return;

        if (DisplayArea.GetFromWindowId(windowId, DisplayAreaFallback.Primary) is not { } displayArea)
            return;

        // This is the left X at which the right edge sits MARGIN pixels inside the work area. For
        // example, a 1920-wide work area at 0 and a 480-wide window give 1920 - 480 - 10 = 1430.
        var threshold = (displayArea.WorkArea.Width + displayArea.WorkArea.X) - window.Size.Width - MARGIN;

        // When X plus width exceeds the threshold, the window's left edge is moved to the
        // threshold and Y is kept.
        if (window.Position.X + window.Size.Width > threshold)
            Move(new WindowPosition(new PointInt32(threshold, window.Position.Y)));
    }
}
