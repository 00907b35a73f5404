/*
 * Top-level manager window that restores its placement, draws content into the title bar and hosts
 * a PanelFramePage. Closing it hides any dialog the shared tracker reports as active.
 */
using _talraNo.Data.Util.DebugTools;
using _talraNo.UI;
using Microsoft.UI.Xaml;
using WinUIEx;
using Path = System.IO.Path;

namespace _talraNo.Data.Panel.UI;

public sealed partial class ManagerPanel : WindowEx
{
    private readonly InstanceCounter<ManagerPanel> _counter = new();
    private readonly IPanelDialogTracker           _panelDialogTracker;

    public ManagerPanel()
    {
        InitializeComponent();

        _panelDialogTracker = App.GetService<IPanelDialogTracker>();

        // Key under which WinUIEx saves and restores this window's size and position.
        PersistenceId              = "ManagerPanelWindow";
        ExtendsContentIntoTitleBar = true;
        TaskBarIcon                = Icon.FromFile(Path.Combine("Assets", "Images", "MainWindowIcon.ico"));
        // The page gets this window so it can act on its host.
        Content                    = new PanelFramePage(this);
        Closed                     += ManagerPanel_Closed;
    }

    private void ManagerPanel_Closed(object sender, WindowEventArgs args)
    {
        // Unsubscribing lets the handler run only once per window.
        Closed -= ManagerPanel_Closed;
        // Does nothing when no dialog is active.
        _panelDialogTracker.ActiveDialog?.Hide();
    }
}
