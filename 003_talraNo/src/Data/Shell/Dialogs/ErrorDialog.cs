using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Shell.Dialogs;

/// <summary>
/// Shows an error from the global error interaction; closing it gives Ok.
/// </summary>
public class ErrorDialog : ContentDialog
{
    public SimpleDialogResult DialogResult { get; private set; } = SimpleDialogResult.Default();

    public ErrorDialog(IErrorDialogSource source)
    {
        var vm = App.GetService<ErrorDialogVm>();
        Style = Application.Current.Resources["DefaultContentDialogStyle"] as Style;
        Title = vm.Title;
        Content = vm.GetMessage(source);
        CloseButtonText = vm.CloseText;
        Closed += (_, _) => DialogResult = new SimpleDialogResult(Shell.Dialogs.DialogResult.Ok);
    }
}
