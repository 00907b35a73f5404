/*
 * Declares window management: get or create a WindowEx by name, restore or hide windows, and exit.
 */
using System.Threading.Tasks;
using WinUIEx;

namespace _talraNo.Data.Shell;

public interface IWindowFamilyManager
{
    Task<WindowEx> GetOrCreateWindowAsync(string windowName);

    void ExitApp();

    Task RestoreWindowsAsync();
    void HideAll();
}
