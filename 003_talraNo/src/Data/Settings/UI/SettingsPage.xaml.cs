/*
 * Code-behind for a settings view. The constructor resolves a logger and the dialog and
 * localization services, fetches the reactive view model, then loads the XAML. One handler keeps a
 * text box to digits, and another stores a picked file's path on the view model.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using ReactiveUI;
using Serilog;
using _talraNo.Attributes;
using _talraNo.Data.Util;
using _talraNo.UI;
using WinUIEx;
using System.Text.RegularExpressions;
using System.Diagnostics.CodeAnalysis;

namespace _talraNo.Data.Settings.UI;

[Navigate(GoBack = false)]
public sealed partial class SettingsPage : IViewFor<SettingsVm>
{
    private readonly ILogger _log;
    private readonly IDialogFactory _dialogFactory;
    private readonly ILocalizationService _localizationService;

    public SettingsPage()
    {
        _log = App.GetService<ILoggerFactory>().Get<SettingsPage>();
        _dialogFactory = App.GetService<IDialogFactory>();
        _localizationService = App.GetService<ILocalizationService>();
        DataContext = ViewModel;
        ViewModel = App.GetReactiveVm<SettingsVm>();
        this.WhenActivated(_ => { });
        InitializeComponent();
    }

    private void TextBox_BeforeTextChanging(TextBox sender, TextBoxBeforeTextChangingEventArgs args)
    {
        // Empty text is allowed so the box can be cleared. Any other edit is cancelled whole
        // unless every character is 0-9, so typing "12a" or pasting "1 2" keeps the old text.
        var allow = args.NewText.IsEmpty() || NumbersOnlyRegex().IsMatch(args.NewText);
        args.Cancel = !allow;
    }

    [GeneratedRegex("^[0-9]*$")]
    private static partial Regex NumbersOnlyRegex();

    [SuppressMessage("ReSharper", "Async void method invoked without parameters",
        Justification = "Event handler")]
    private async void BrowesApp_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var openPicker = new Windows.Storage.Pickers.FileOpenPicker
            {
                SuggestedStartLocation = Windows.Storage.Pickers.PickerLocationId.ComputerFolder,
                FileTypeFilter = { "*" }
            };
            // A desktop WinUI picker must be tied to a window handle before it is shown.
            WinRT.Interop.InitializeWithWindow.Initialize(openPicker, App.MainWindow.GetWindowHandle());
            var file = await openPicker.PickSingleFileAsync();
            // The picked file is null when the user cancels, so the stored path stays unchanged.
            if (file != null && ViewModel != null)
            {
                ViewModel.ExtrenalAppPath = file.Path;
            }
        }
        catch (Exception ex)
        {
            // Errors are logged here because an exception escaping an async void handler has no
            // caller to catch it.
            _log.Error(ex, "Pick an app faild");
        }
    }
}
