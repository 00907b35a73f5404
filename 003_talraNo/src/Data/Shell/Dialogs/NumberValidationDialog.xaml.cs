using _talraNo.Data.Util;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Shell.Dialogs;

/// <summary>
/// Shows a number that failed the check, to be corrected or confirmed: OK hands on the number as the
/// session's check gave it and stays open while the number fails; any other close is Cancel.
/// </summary>
public sealed partial class NumberValidationDialog
{
    public NumberValidationDialog(string number)
    {
        InitializeComponent();
        var localizationService = App.GetService<ILocalizationService>();
        Style = Application.Current.Resources["DefaultContentDialogStyle"] as Style;
        Title = localizationService.GetString("t_InvalidPhoneNumber/Text");
        PrimaryButtonText = localizationService.GetString("t_OK/Text");
        CloseButtonText = localizationService.GetString("t_Cancel/Text");
        DefaultButton = ContentDialogButton.Primary;
        ViewModel.Number = number;

        PrimaryButtonClick += (_, args) =>
        {
            if (string.IsNullOrEmpty(ViewModel.ValidatedNumber))
            {
                args.Cancel = true;
                return;
            }
            DialogResult = new ComplexContentDialogResult<string>(Shell.Dialogs.DialogResult.Ok, ViewModel.ValidatedNumber);
        };
    }

    public ComplexContentDialogResult<string> DialogResult { get; private set; } =
        new(Shell.Dialogs.DialogResult.Cancel, null);
}
