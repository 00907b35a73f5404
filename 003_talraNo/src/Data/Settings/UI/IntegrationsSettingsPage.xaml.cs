/*
 * Settings page that lets the user browse for any file and stores the chosen file's path in the
 * view model's ExternalAppPath. Picker or path errors are logged, not shown to the user.
 */
using System;
using System.Collections.Immutable;
using _talraNo.Attributes;
using _talraNo.Data.Util;
using _talraNo.Helpers;
using _talraNo.Integrations.ExternalApp;
using H.NotifyIcon.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using WinUIEx;
using ReactiveUI;
using Serilog;
using Windows.Storage.Pickers;
using WinRT.Interop;

namespace _talraNo.Data.Settings.UI;

[Navigate(GoBack = true)]
public sealed partial class IntegrationsSettingsPage : ReactiveIntegrationsSettingsPage
{
    private readonly ILogger _logger;
    
    public IntegrationsSettingsPage()
    {
        InitializeComponent();
        this.InitInstanceCounter();
        _logger = App.GetService<ILoggerFactory>().Get<IntegrationsSettingsPage>();
    }

    private async void BrowesApp_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var picker = new FileOpenPicker
            {
                SuggestedStartLocation = PickerLocationId.ComputerFolder,
                FileTypeFilter = { "*"}
            };
            // A desktop WinUI app must tie the picker to the main window's handle before showing
            // it, or the picker call fails.
            InitializeWithWindow.Initialize(picker, App.MainWindow.GetWindowHandle());      
            var file = await picker.PickSingleFileAsync();
            // If the user cancels, the picker returns null and the path stays unchanged.
            if (file != null && ViewModel != null)
                ViewModel.ExternalAppPath = file.Path;
        }
        catch (Exception exception)
        {
            // The handler is async void, so this catch is the only place its exceptions are
            // handled.
            _logger.Error(exception, "Pick an app failed");
        }
    }
}
