using _talraNo.Data.Shell;
using _talraNo.Data.Shell.UI;
using _talraNo.Themes;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace _talraNo.Activation;

public class ActivationService : IActivationService
{
    private readonly IEnumerable<IStartupActions> _startupActions;

    public ActivationService(IEnumerable<IStartupActions> startupActions)
    {
        _startupActions = startupActions;
    }

    /// <summary>
    /// Startup actions finish before the shell page is created. The theme is applied before
    /// Activate, so the window first appears with content and theme set.
    /// </summary>
    public async Task InitializeAsync(object activationArgs, IHost host)
    {
        await StartSetupServicesAsync();

        // A missing registration throws here, which stops startup before the window is shown.
        var vm = host.Services?.GetService<ShellVM>()
            ?? throw new InvalidDataException("ShellVm is not added to the DI container");

        App.MainWindow.Content = new ShellPage(vm);

        var selector = host.Services?.GetService<IThemeSelector>()
            ?? throw new InvalidDataException("IThemeSelector is not added to the DI container");

        await selector.SetRequestedThemeAsync();

        App.MainWindow.Activate();
    }

    /// <summary>
    /// Actions run one at a time, in the order the container supplies them. An exception stops the
    /// remaining actions.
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
