using Microsoft.Win32;

namespace _talraNo.Platform.Windows;

/// <summary>
/// Which Windows the app runs on. Windows Server 2019 shares build 17763 with Windows 10 1809;
/// the registry's installation type tells the server apart.
/// </summary>
public static class OsHelper
{
    public static bool IsWindowsServer2019() =>
        OperatingSystem.IsWindows()
        && Environment.OSVersion.Version.Build == 17763
        && Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "InstallationType", null) is "Server";
}
