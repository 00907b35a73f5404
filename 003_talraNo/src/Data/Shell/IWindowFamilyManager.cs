/*
 * Windows by name: get-or-create, close all, and restore, all async.
 */
using WinUIEx;

namespace _talraNo.Data.Shell;

public interface IWindowFamilyManager
{
    Task<WindowEx> GetOrCreateWindowAsync(string windowName);

    Task CloseAllAsync();

    Task RestoreWindowsAsync();
}
