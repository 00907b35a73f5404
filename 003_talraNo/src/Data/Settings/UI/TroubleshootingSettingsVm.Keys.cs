namespace _talraNo.Data.Settings.UI;

/// <summary>
/// The debug window's key off Windows, where the XAML window does not build: the full name of its type.
/// </summary>
public sealed partial class TroubleshootingSettingsVm
{
    private static string DebugWindowKey => "_talraNo.Util.DebugTools.UI.DebugWindow";
}
