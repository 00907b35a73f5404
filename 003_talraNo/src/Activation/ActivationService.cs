/*
 * Drives app startup: runs each registered startup action whose check passes, then shows the shell
 * view model in the main window, applies the requested theme and activates that window.
 */
using _talraNo.Data.Shell;
using _talraNo.Themes;
using Microsoft.Extensions.DependencyInjection;

namespace _talraNo.Activation;

public partial class ActivationService : IActivationService
{
    private readonly IEnumerable<IStartupActions> _startupActions;

    public ActivationService(IEnumerable<IStartupActions> startupActions)
    {
        _startupActions = startupActions;
    }

    /// <summary>
    /// Startup actions finish before the shell is shown, and the theme is applied only once the
    /// shell exists; a missing ShellVM or IThemeSelector registration throws InvalidDataException
    /// at that step.
    /// </summary>
    public async Task InitializeAsync(IServiceProvider services)
    {
        await StartSetupServicesAsync();

        var vm = services.GetService<ShellVM>()
            ?? throw new InvalidDataException("ShellVm is not added to the DI container");

        ShowShell(vm);

        var selector = services.GetService<IThemeSelector>()
            ?? throw new InvalidDataException("IThemeSelector is not added to the DI container");

        await selector.SetRequestedThemeAsync();

        App.MainWindow.Activate();
    }

    /// <summary>
    /// Puts the shell page (a XAML view) in the main window: ActivationService.Windows.cs.
    /// </summary>
    partial void ShowShell(ShellVM vm);

    /// <summary>
    /// Actions run one at a time in the injected collection's order, and each CanExecuteAsync is
    /// awaited before its ExecuteAsync.
    /// </summary>
    private async Task StartSetupServicesAsync()
    {
        foreach (var startupService in _startupActions)
        {
            if (await startupService.CanExecuteAsync())
            {
                await startupService.ExecuteAsync();
            }
        }
    }
}
