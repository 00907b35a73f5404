using _talraNo.Data.Shell;
using _talraNo.Data.Shell.UI;

namespace _talraNo.Activation;

/// <summary>
/// The shell page is a XAML view, so it is made only in the Windows build.
/// </summary>
public partial class ActivationService
{
    partial void ShowShell(ShellVM vm) => App.MainWindow.Content = new ShellPage(vm);
}
