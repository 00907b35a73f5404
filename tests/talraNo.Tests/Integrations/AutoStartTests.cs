using System.Reactive.Linq;
using _talraNo.Activation;
using _talraNo.Data.Settings;
using Xunit;

namespace talraNo.Tests.Integrations;

/// <summary>
/// Job: auto-start on first run. ActivateAutoStart over the app's settings; the Windows StartupTask
/// behind IAutoStartupService runs only on Windows, so the service is a recording double.
/// </summary>
public class AutoStartTests
{
    [Theory]
    [InlineData(true, true, true)]
    [InlineData(true, false, false)]
    [InlineData(false, true, false)]
    public async Task TurnsAutoStartOnOnlyOnTheFirstStart(bool firstStart, bool canChange, bool expected)
    {
        using var settings = Harness.Settings();
        settings.Save(Harness.Setting<BoolSettingDescriptor>("IsFirstAppStart"), firstStart).Wait();
        var service = Harness.Recorder.Create<IAutoStartupService>(out var recorded,
            ("get_CanChangeStatusStream", Observable.Return(canChange)), ("SetStatusAsync", Task.CompletedTask));
        var action = new ActivateAutoStart(settings, service);

        var canExecute = await action.CanExecuteAsync();
        if (canExecute)
            await action.ExecuteAsync();

        Assert.Equal(expected, canExecute);
        Assert.False(await action.CanExecuteAsync());
        Assert.Equal(expected ? 1 : 0, recorded.Calls.Count(c => c.Name == "SetStatusAsync" && (bool)c.Args[0]));
    }
}
