/*
 * Sizes, places and wires up the main window. The view model's AlwaysOnTop flag pins the window to
 * the top-right corner of the nearest work area, and clearing it moves the window back. Side panel
 * choices widen the window and pull it left if its right edge would leave the work area. Global
 * dialog interactions are answered with content dialogs hosted in this window. Each size or pin
 * change ends by restoring the default height unless the window is maximized. Screen geometry
 * comes from the AppWindow and DisplayArea found through the window handle, and moves keep the
 * current width and height.
 */
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.BLF;
using _talraNo.Data.Shell.Dialogs;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using System;
using DynamicData.Binding;
using Microsoft.UI.Xaml;
using Microsoft.Windows.ApplicationModel.Resources;
using Windows.Graphics;
using WinRT.Interop;
using WinUIEx;

namespace _talraNo;

public sealed partial class MainWindow : WindowEx 
{
    /// <summary>
    /// Default width. The extended widths are this plus the panel widths from GetSidePanelSize: 360
    /// + 70 = 430 and 360 + 120 = 480.
    /// </summary>
    private const int DEFAULT_WIDTH = 360;
    private const int DEFAULT_HEIGHT = 640;
    private const int EXTENDED_WIDTH_SMALL = 430;
    private const int EXTENDED_WIDTH_NORMAL = 480;
    /// <summary>
    /// Gap in pixels kept between the window and the right and top edges of the work area.
    /// </summary>
    private const int MARGIN = 10;

    private readonly MainWindowVm _vm;

    /// <summary>
    /// Position saved when always-on-top is switched on and used to move back when it is switched
    /// off. It stays null until the first switch-on, so switching off before that leaves the window
    /// where it is.
    /// </summary>
    private WindowPosition? _previousSizeAndPosition;


    public MainWindow()
    {
        Title = Windows.ApplicationModel.Package.Current.DisplayName;
        TaskBarIcon = WinUIEx.Icon.FromFile("Assets/Images/MainWindowIcon.ico");
        PersistenceId = "SoftPhoneMainWindow";

        _vm = App.GetReactiveVm<MainWindowVm>();
        this.InitializeComponent();
       
        // Passing false skips the initial value, so only later changes of AlwaysOnTop pin or unpin
        // the window and the startup value causes no move.
        _vm.WhenValueChanged(vm => vm.AlwaysOnTop, false)
            .Subscribe(SetAlwaysOnTopMode);
        
        ResetDefaultHeight();

        BindingDialogWindows();
    }
     
    /// <summary>
    /// A ContentDialog needs a XamlRoot to show, so while the window content has none the handler
    /// answers at once with a default result. Every path sets an output, so the caller's
    /// interaction always completes.
    /// </summary>
    private static void BindingDialogWindows()
    {
        var globalDialogs = App.GetService<IGlobalDialogsVm>();
        globalDialogs.ToE164NumberDialog.RegisterHandler(async context =>
        {
            if (App.MainWindow.Content.XamlRoot != null)
            {
                var validateNumberDialog = new NumberValidationDialog(context.Input);
                validateNumberDialog.XamlRoot = App.MainWindow.Content.XamlRoot;

                await validateNumberDialog.ShowAsync();
                // The result is read after ShowAsync returns, once the user has closed the dialog.
                context.SetOutput(validateNumberDialog.DialogResult);
            }
            else
            {
                context.SetOutput(NumberValidationDialog.DefaultResult);
            }
        });

        globalDialogs.ErrorDialog.RegisterHandler(async context =>
        {
            if (App.MainWindow.Content.XamlRoot != null)
            {
                var dialog = new ErrorDialog(context.Input);
                dialog.XamlRoot = App.MainWindow.Content.XamlRoot;
                await dialog.ShowAsync();

                context.SetOutput(dialog.DialogResult);
            }
            else
            {
                context.SetOutput(SimpleDialogResult.Default());
            }
        });
    }
    
    /// <summary>
    /// Maps a side panel size to its width in pixels. An enum value outside the three cases throws.
    /// </summary>
    public static int GetSidePanelSize(SidePanelSize sidePanel)
    {
        return sidePanel switch
        {
            SidePanelSize.None=> 0,
            SidePanelSize.Normal => 120,
            SidePanelSize.Small => 70,
            _ => throw new NotImplementedException(),
        };
    }

    /// <summary>
    /// Only the two wider cases re-check the fit, because widening can push the right edge past the
    /// work area.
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
            // Going back to DEFAULT_WIDTH keeps the left edge and only moves the right edge
            // inward, so no fit check is needed.
            case SidePanelSize.None:
                Width = DEFAULT_WIDTH;
                
                break;
            default:
                throw new NotImplementedException();
        }

        ResetDefaultHeight();
    }

    /// <summary>
    /// Applies the pin mode first. When pinning, it saves the current position and moves to the
    /// top-right corner if the display area is known; when unpinning, it moves back to the saved
    /// spot. Only the top-left corner is stored and restored, so the width stays as it is now.
    /// </summary>
    void SetAlwaysOnTopMode(bool alwaysOnTop)
    {
        this.SetIsAlwaysOnTop(alwaysOnTop);
        if (alwaysOnTop)
        {
            _previousSizeAndPosition = GetSizeAndPos();
            var topRightPos = GetTopRightCornerPosition();
            if (topRightPos.HasValue)
            {
                Move(topRightPos.GetValueOrDefault());
            }
        }
        else
        {
            if (_previousSizeAndPosition.HasValue)
            {
                this.Move(_previousSizeAndPosition.GetValueOrDefault());
            }
        }

        ResetDefaultHeight();
    }

    /// <summary>
    /// Height is left unset while the window is maximized, so the maximized size is kept.
    /// </summary>
    private void ResetDefaultHeight()
    {
        if (WindowState != WinUIEx.WindowState.Maximized)
        {
            Height = DEFAULT_HEIGHT;
        }
    }

    /// <summary>
    /// Passes the current Width and Height through, so only the position changes.
    /// </summary>
    private void Move(WindowPosition sizeAndPos)
    {
        this.MoveAndResize(sizeAndPos.TopLeftCorner.X, sizeAndPos.TopLeftCorner.Y, this.Width, this.Height);
    }

    /// <summary>
    /// Captures only the top-left corner of the AppWindow, not its size. Returns null when no
    /// AppWindow is found for the handle.
    /// </summary>
    private WindowPosition? GetSizeAndPos()
    {
        var hwnd = WindowNative.GetWindowHandle(this);
        var winId = Win32Interop.GetWindowIdFromWindow(hwnd);
        var appWindow = AppWindow.GetFromWindowId(winId);
       
        if (appWindow != null)
        {
            return new WindowPosition(appWindow.Position);
        }

        return null;
    }

    private DisplayArea? GetDisplayArea()
    {
        var hwnd = WindowNative.GetWindowHandle(this);
        var winId = Win32Interop.GetWindowIdFromWindow(hwnd);

        var appWindow = AppWindow.GetFromWindowId(winId);
        if (appWindow != null)
        {
            return DisplayArea.GetFromWindowId(winId, DisplayAreaFallback.Nearest);
        }

        return null;
    }
    /// <summary>
    /// Places the window's top-right corner MARGIN pixels inside the nearest work area's top-right
    /// corner. Returns null when the AppWindow or display area can't be found.
    /// </summary>
    private WindowPosition? GetTopRightCornerPosition()
    {
        var hwnd = WindowNative.GetWindowHandle(this);
        var winId = Win32Interop.GetWindowIdFromWindow(hwnd);

        var appWindow = AppWindow.GetFromWindowId(winId);
        if (appWindow != null)
        {
            var displayArea = DisplayArea.GetFromWindowId(winId, DisplayAreaFallback.Nearest);
            if (displayArea != null)
            {
                // X is measured from the work area's left edge: with a 1920 wide work area and a
                // 360 wide window, X = 1920 - 360 - 10 = 1550, Y = 10. The work area's own offset is
                // then added to both.
                return new WindowPosition(new PointInt32(displayArea.WorkArea.X + displayArea.WorkArea.Width - appWindow.Size.Width - MARGIN, displayArea.WorkArea.Y + MARGIN));
            }
        }
        return null;
    }
    
    
    /// <summary>
    /// Ensures the window fits in the screen when resized for the side panel.
    /// </summary>
    private void EnsureWindowFitsTheScreen()
    {
        var hwnd = WindowNative.GetWindowHandle(this);
        var winId = Win32Interop.GetWindowIdFromWindow(hwnd);

        var appWindow = AppWindow.GetFromWindowId(winId);
        if (appWindow == null)
        {
            return;
        }
        
        var displayArea = DisplayArea.GetFromWindowId(winId, DisplayAreaFallback.Nearest);
        if (displayArea == null)
        {
            return;
        }

        // Largest left X that keeps the right edge MARGIN inside the work area, using the size
        // after the Width change. A 1920 wide work area at X 0 and a 480 wide window give 1920 -
        // 480 - 10 = 1430, so a window at X 1500 moves to 1430 with Y unchanged; only the right
        // edge is checked.
        var maxX = displayArea.WorkArea.X + displayArea.WorkArea.Width - appWindow.Size.Width - MARGIN;

        if (appWindow.Position.X > maxX)
        {
            this.Move(new WindowPosition(new PointInt32(maxX, appWindow.Position.Y)));
        }
    }
}
