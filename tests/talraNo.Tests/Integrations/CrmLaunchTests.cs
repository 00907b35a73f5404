using System.Collections.Immutable;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _BRIVOLIA.Client.Util.Sanitizing;
using _talraNo.Data.Dialer;
using _talraNo.Data.Settings;
using _talraNo.Integrations.ExternalApp;
using _talraNo.Platform;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using Xunit;
using Fake = talraNo.Tests.Calls.RingtoneRulesTests.Fake;

namespace talraNo.Tests.Integrations;

/// <summary>
/// Job 6, CRM: ExternalApplicationRunnerImpl with the app's settings and ExernalAppInputSanitizer.
/// The call list is a test double (a call that reports its state and resolved info): the launch waits
/// for the call's PBX connection (LcCallId), which the PBX stand-in does not yet report for the engine's
/// calls; the launcher records instead of starting a process.
/// </summary>
public class CrmLaunchTests
{
    private sealed class Launcher : IAppLauncher
    {
        public readonly List<(string Path, string Parameters)> Launched = [];
        public Task LaunchEmailClientAsync(string email) => Task.CompletedTask;
        public Task OpenUriInDefaultAppAsync(Uri uri) => Task.CompletedTask;
        public void LaunchExternalApp(string path, string parameters = null) => Launched.Add((path, parameters));
        public Task LaunchFileAsync(string filePath) => Task.CompletedTask;
    }

    private static ICall Call(CallStatus status, string name) => Fake.Create<ICall>(
        ("get_Id", "c1"),
        ("GetCallStateStream", Observable.Return(new CallState(status, false, false, false))),
        ("GetResolvedCallInfoStream", Observable.Return(new CallInfo(Direction.Incoming, "100", true, ResolvedName: name, LcCallId: 7))));

    [Theory]
    [InlineData(true, CallStatus.Ringing, "Eve\r\n--evil Doe", "--who \"Eve--evil Doe\" 100")]
    [InlineData(true, CallStatus.Ringing, "", "--who 100 100")]
    [InlineData(true, CallStatus.Dialing, "Eve", null)]
    [InlineData(false, CallStatus.Ringing, "Eve", null)]
    public void LaunchesTheAppWithSanitizedCallerData(bool enabled, CallStatus status, string name, string expected)
    {
        using var settings = Harness.Settings();
        settings.Save(Harness.Setting<BoolSettingDescriptor>("CrmIntegration"), enabled).Wait();
        settings.Save(Harness.Setting<EnumSettingDescriptor<CrmIntegrationAction>>("CrmIntegrationActionSetting"), CrmIntegrationAction.OpenApp).Wait();
        settings.Save(Harness.Setting<EnumSettingDescriptor<SelectedNotifyWhenCallStateOptions>>("NotifyWhenCallStateOption"), SelectedNotifyWhenCallStateOptions.Ringing).Wait();
        settings.Save(Harness.Setting<StringSettingDescriptor>("LaunchExternalAppPath"), "crm").Wait();
        settings.Save(Harness.Setting<StringSettingDescriptor>("LaunchExternalAppParameters"), "--who %CallerDisplayName% %CallerNumber%").Wait();
        var launcher = new Launcher();
        var calls = new BehaviorSubject<ImmutableList<ICall>>([Call(status, name)]);

        _ = new ExternalApplicationRunnerImpl(launcher, settings, Harness.Logs(),
            Fake.Create<ICallManager>(("get_CallsStream", calls)),
            Fake.Create<INumberSanitizer>(("SanitizeInput", "100")), new ExernalAppInputSanitizer());

        Assert.Equal(expected == null ? [] : [("crm", expected)], launcher.Launched);
    }
}
