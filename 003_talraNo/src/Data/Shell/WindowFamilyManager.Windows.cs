using _talraNo.Data.Panel.UI;
using _talraNo.Util.DebugTools.UI;
using WinUIEx;

namespace _talraNo.Data.Shell;

/// <summary>
/// The XAML windows WindowFamilyManager opens. It names the window types, so it builds only on Windows.
/// </summary>
public partial class WindowFamilyManager
{
    partial void CreateWindow(string windowName, ref Task<WindowEx?> created)
    {
        if (CheckType<ManagerPanel>(windowName))
        {
            _log.Debug("Create new window {Wnd}", windowName);
            created = AddAndReturnAsync(windowName, new ManagerPanel());
            return;
        }

        if (CheckType<DebugWindow>(windowName))
        {
            _log.Debug("Create new debug window {Wnd}", windowName);
            created = AddAndReturnAsync(windowName, new DebugWindow());
            return;
        }
    }
}
