using _talraNo.Util.DebugTools.UI;

namespace _talraNo.Data.Settings.UI;

/// <summary>
/// The debug window's key: its type's full name. It names the XAML window, so it builds only on Windows;
/// TroubleshootingSettingsVm.Keys.cs holds the same name for the other builds.
/// </summary>
public sealed partial class TroubleshootingSettingsVm
{
    private static string DebugWindowKey => typeof(DebugWindow).FullName;
}
