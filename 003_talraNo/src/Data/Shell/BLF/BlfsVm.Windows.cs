namespace _talraNo.Data.Shell.BLF;

/// <summary>
/// The panel's width comes from the XAML main window, so this part builds only on Windows.
/// </summary>
public partial class BlfsVm
{
    static partial void GetSidePanelSize(SidePanelSize option, ref int size) => size = MainWindow.GetSidePanelSize(option);
}
