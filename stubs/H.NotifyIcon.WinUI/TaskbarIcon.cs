// Stand-in for H.NotifyIcon.WinUI (not served): a tray icon declared in XAML. The served H.NotifyIcon core does the
// tray work; a left click runs LeftClickCommand, and the ContextFlyout's menu items show as the tray's popup menu.
using System.Runtime.InteropServices;
using System.Windows.Input;
using H.NotifyIcon.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;

namespace H.NotifyIcon;

public enum ContextMenuMode
{
    PopupMenu,
    ActiveWindow,
    SecondWindow,
}

public partial class TaskbarIcon : FrameworkElement, IDisposable
{
    public static readonly DependencyProperty IconSourceProperty =
        DependencyProperty.Register(nameof(IconSource), typeof(ImageSource), typeof(TaskbarIcon), new PropertyMetadata(null, (d, _) => ((TaskbarIcon)d).UpdateIcon()));

    public static readonly DependencyProperty ToolTipTextProperty =
        DependencyProperty.Register(nameof(ToolTipText), typeof(string), typeof(TaskbarIcon), new PropertyMetadata(string.Empty, (d, _) => ((TaskbarIcon)d).UpdateToolTip()));

    public static readonly DependencyProperty LeftClickCommandProperty =
        DependencyProperty.Register(nameof(LeftClickCommand), typeof(ICommand), typeof(TaskbarIcon), new PropertyMetadata(null));

    private TrayIconWithContextMenu _trayIcon;

    public TaskbarIcon()
    {
        Loaded += (_, _) => ForceCreate();
    }

    public ImageSource IconSource
    {
        get => (ImageSource)GetValue(IconSourceProperty);
        set => SetValue(IconSourceProperty, value);
    }

    public string ToolTipText
    {
        get => (string)GetValue(ToolTipTextProperty);
        set => SetValue(ToolTipTextProperty, value);
    }

    public ICommand LeftClickCommand
    {
        get => (ICommand)GetValue(LeftClickCommandProperty);
        set => SetValue(LeftClickCommandProperty, value);
    }

    /// <summary>
    /// This stub never reads ContextMenuMode and always shows the flyout's items as a native popup
    /// menu, whereas H.NotifyIcon uses this mode to choose how the ContextFlyout is shown.
    /// </summary>
    public ContextMenuMode ContextMenuMode { get; set; } = ContextMenuMode.PopupMenu;

    public PopupActivationMode MenuActivation { get; set; } = PopupActivationMode.RightClick;

    public bool IsCreated => _trayIcon?.IsCreated == true;

    public void ForceCreate()
    {
        if (_trayIcon != null)
        {
            return;
        }
        _trayIcon = new TrayIconWithContextMenu { ToolTip = ToolTipText ?? string.Empty, Icon = LoadIcon() };
        _trayIcon.MessageWindow.MouseEventReceived += OnMouseEvent;
        _trayIcon.Create();
    }

    public void Dispose()
    {
        _trayIcon?.Dispose();
        _trayIcon = null;
        GC.SuppressFinalize(this);
    }

    private void OnMouseEvent(object sender, MessageWindow.MouseEventReceivedEventArgs args)
    {
        DispatcherQueue.TryEnqueue(() =>
        {
            if (args.MouseEvent == MouseEvent.IconLeftMouseUp && LeftClickCommand?.CanExecute(null) == true)
            {
                // The command runs with a null parameter in this stub; H.NotifyIcon passes
                // LeftClickCommandParameter, a property this stub lacks.
                LeftClickCommand.Execute(null);
            }
            var menuClick = MenuActivation switch
            {
                PopupActivationMode.LeftClick => args.MouseEvent == MouseEvent.IconLeftMouseUp,
                PopupActivationMode.LeftOrRightClick => args.MouseEvent is MouseEvent.IconLeftMouseUp or MouseEvent.IconRightMouseUp,
                PopupActivationMode.None => false,
                _ => args.MouseEvent == MouseEvent.IconRightMouseUp,
            };
            if (menuClick && ContextFlyout is MenuFlyout flyout && _trayIcon != null)
            {
                _trayIcon.ContextMenu = new PopupMenu();
                foreach (var item in flyout.Items.OfType<MenuFlyoutItem>().Where(i => i.Visibility == Visibility.Visible))
                {
                    _trayIcon.ContextMenu.Items.Add(new PopupMenuItem(item.Text, (_, _) => DispatcherQueue.TryEnqueue(() =>
                    {
                        if (item.Command?.CanExecute(item.CommandParameter) == true)
                        {
                            item.Command.Execute(item.CommandParameter);
                        }
                    })));
                }
                _trayIcon.ShowContextMenu();
            }
        });
    }

    private void UpdateIcon()
    {
        if (_trayIcon != null)
        {
            _trayIcon.UpdateIcon(LoadIcon());
        }
    }

    private void UpdateToolTip() => _trayIcon?.UpdateToolTip(ToolTipText ?? string.Empty);

    /// <summary>The icon file IconSource points at (an ms-appx URI is a path under the app's folder), else the app's own icon.</summary>
    private nint LoadIcon()
    {
        if (IconSource is BitmapImage { UriSource: { } uri })
        {
            var path = uri.Scheme == "ms-appx" ? Path.Combine(AppContext.BaseDirectory, uri.AbsolutePath.TrimStart('/')) : uri.LocalPath;
            var icon = LoadImage(0, path, 1, 0, 0, 0x10 | 0x40);
            if (icon != 0)
            {
                return icon;
            }
        }
        return ExtractIcon(0, Environment.ProcessPath ?? string.Empty, 0);
    }

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern nint LoadImage(nint instance, string name, uint type, int width, int height, uint flags);

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern nint ExtractIcon(nint instance, string file, uint index);
}
