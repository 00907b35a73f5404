// Stand-in for WinUIEx (not served): a Window with the WinUIEx members 003_talraNo uses, done through AppWindow.
// PersistenceId keeps the window's placement in a file under the local application data folder.
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Windows.Graphics;

namespace WinUIEx;

public enum WindowState
{
    Normal,
    Minimized,
    Maximized,
}

public class Icon
{
    private Icon(string path) => Path = path;

    public string Path { get; }

    /// <summary>
    /// Only the full path is stored and no image is loaded here, unlike WinUIEx, whose Icon loads
    /// the icon file when it is created.
    /// </summary>
    public static Icon FromFile(string path) => new(System.IO.Path.GetFullPath(path));
}

public partial class WindowEx : Window
{
    private Icon _taskBarIcon;
    private string _persistenceId;

    public WindowEx()
    {
        Closed += (_, _) => SavePlacement();
    }

    public Icon TaskBarIcon
    {
        get => _taskBarIcon;
        set
        {
            _taskBarIcon = value;
            if (value != null)
            {
                AppWindow.SetIcon(value.Path);
            }
        }
    }

    /// <summary>Key under which the window's placement is saved on close and restored when set.</summary>
    public string PersistenceId
    {
        get => _persistenceId;
        set
        {
            _persistenceId = value;
            RestorePlacement();
        }
    }

    public WindowState WindowState
    {
        get => AppWindow.Presenter is OverlappedPresenter presenter
            ? presenter.State switch
            {
                OverlappedPresenterState.Maximized => WindowState.Maximized,
                OverlappedPresenterState.Minimized => WindowState.Minimized,
                _ => WindowState.Normal,
            }
            : WindowState.Normal;
        set
        {
            if (AppWindow.Presenter is not OverlappedPresenter presenter)
            {
                return;
            }
            switch (value)
            {
                case WindowState.Maximized: presenter.Maximize(); break;
                case WindowState.Minimized: presenter.Minimize(); break;
                default: presenter.Restore(); break;
            }
        }
    }

    /// <summary>Width in device-independent pixels.</summary>
    public double Width
    {
        get => AppWindow.Size.Width / this.Scale();
        set => AppWindow.Resize(new SizeInt32((int)(value * this.Scale()), AppWindow.Size.Height));
    }

    /// <summary>Height in device-independent pixels.</summary>
    public double Height
    {
        get => AppWindow.Size.Height / this.Scale();
        set => AppWindow.Resize(new SizeInt32(AppWindow.Size.Width, (int)(value * this.Scale())));
    }

    public void Show() => AppWindow.Show();

    public void Hide() => AppWindow.Hide();

    public void BringToFront()
    {
        AppWindow.Show();
        AppWindow.MoveInZOrderAtTop();
        Activate();
    }

    private string PlacementFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WinUIEx", _persistenceId + ".placement");

    private void RestorePlacement()
    {
        if (string.IsNullOrEmpty(_persistenceId) || !File.Exists(PlacementFile))
        {
            return;
        }
        var values = File.ReadAllText(PlacementFile).Split(',').Select(int.Parse).ToArray();
        AppWindow.MoveAndResize(new RectInt32(values[0], values[1], values[2], values[3]));
    }

    private void SavePlacement()
    {
        // A maximized or minimized window keeps its last saved placement, unlike WinUIEx, which
        // also stores the window state.
        if (string.IsNullOrEmpty(_persistenceId) || WindowState != WindowState.Normal)
        {
            return;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(PlacementFile)!);
        File.WriteAllText(PlacementFile, $"{AppWindow.Position.X},{AppWindow.Position.Y},{AppWindow.Size.Width},{AppWindow.Size.Height}");
    }
}
