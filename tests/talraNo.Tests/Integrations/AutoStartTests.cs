using System.Reactive.Linq;
using ISettingsService = _BRIVOLIA.Client.Util.Settings.ISettingsService;
using _talraNo.Activation;
using _talraNo.Data.Settings;
using Microsoft.Extensions.DependencyInjection;
using talraNo.Tests.AppStart;
using Xunit;

namespace talraNo.Tests.Integrations;

/// <summary>
/// Job: auto-start on first run. ActivateAutoStart, the startup action App's container makes (AppContainerTests.BuildFromApp),
/// over the app's settings; the Windows StartupTask behind IAutoStartupService runs only on Windows, so the service is a
/// recording double.
/// </summary>
public class AutoStartTests
{
    [Theory]
    [InlineData(true, true, true)]
    [InlineData(true, false, false)]
    [InlineData(false, true, false)]
    public async Task TurnsAutoStartOnOnlyOnTheFirstStart(bool firstStart, bool canChange, bool expected)
    {
        var service = Harness.Recorder.Create<IAutoStartupService>(out var recorded,
            ("get_CanChangeStatusStream", Observable.Return(canChange)), ("SetStatusAsync", Task.CompletedTask));
        using var app = AppContainerTests.BuildFromApp(s => s.AddSingleton(service));
        await app.GetRequiredService<ISettingsService>().Save(Harness.Setting<BoolSettingDescriptor>("IsFirstAppStart"), firstStart);
        var action = app.GetServices<IStartupActions>().OfType<ActivateAutoStart>().Single();

        var canExecute = await action.CanExecuteAsync();
        if (canExecute)
            await action.ExecuteAsync();

        Assert.Equal(expected, canExecute);
        Assert.False(await action.CanExecuteAsync());
        Assert.Equal(expected ? 1 : 0, recorded.Calls.Count(c => c.Name == "SetStatusAsync" && (bool)c.Args[0]));
    }
}
