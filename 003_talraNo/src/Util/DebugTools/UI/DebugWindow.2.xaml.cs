/*
 * Builds the debug window: window placement is remembered under a fixed id, content extends into
 * the title bar, the taskbar icon is loaded from a file, and a DebugPage fills the window.
 */
using _talraNo.Util.DebugTools.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Media.Imaging;

namespace _talraNo.Util.DebugTools.UI;

public sealed partial class DebugWindow: WinUIEx.WindowEx
{
    public DebugWindow()
    {
        InitializeComponent();
        PersistenceId = "DebugWindow";
        ExtendsContentIntoTitleBar = true;
        TaskBarIcon = WinUIEx.Icon.FromFile(@"Assets/Images/MainWindowIcon.ico");
        Content = new DebugPage();
    }
}
