/*
 * Auto-start activation step that acts only on the first app start. It waits for one combined
 * value saying whether the startup status may be changed and whether this is the first start,
 * clears the first-start flag, and lets the activation loop switch auto-start on when both held.
 */
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;

namespace _talraNo.Activation;

public class ActivateAutoStart : IStartupActions
{
    private readonly ISettingsService _settingsService;
    private readonly IAutoStartupService _autoStartupService;

    public ActivateAutoStart(ISettingsService settingsService, IAutoStartupService autoStartupService)
    {
        _settingsService = settingsService;
        _autoStartupService = autoStartupService;
    }

    public async Task<bool> CanExecuteAsync()
    {
        // CombineLatest emits once each stream has produced a value, and Take(1) ends the await on
        // that first pair, which is true only when both inputs are true.
        var isFirstStart = await _autoStartupService.CanChangeStatusStream
            .CombineLatest(_settingsService.Get(SettingsRegistry.IsFirstAppStart), (canChange, firstStart) => canChange && firstStart)
            .Take(1);

        // The flag is saved as false whatever the check returned, so later launches skip this
        // step.
        await _settingsService.Save(SettingsRegistry.IsFirstAppStart, false).ToTask();

        return isFirstStart;
    }

    public async Task ExecuteAsync()
    {
        await _autoStartupService.SetStatusAsync(true);
    }
}
