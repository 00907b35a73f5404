/*
 * Hosts the debug page in its own window with a custom title bar and taskbar icon, and persists
 * its placement under a fixed id.
 */
using WinUIEx;

namespace _talraNo.Util.DebugTools.UI;

public sealed partial class DebugWindow : WindowEx
{

    public DebugWindow()
    {
        InitializeComponent();

        PersistenceId = "DebugWindow";
        ExtendsContentIntoTitleBar = true;
        TaskBarIcon = Icon.FromFile(@"Assets/Images/MainWindowIcon.ico");
        Content = new DebugPage();
    }
}
