/*
 * Tests the CRM launch in two ways. The fact runs the whole container: it signs in, accepts the
 * EULA, saves settings that open "crm" on ringing with a parameter template, and raises an
 * incoming call on stubs/vce. The theory builds ExternalApplicationRunnerImpl directly over
 * in-memory settings, a one-call list and a number sanitizer that always returns "100". In both, a
 * recording launcher captures the path and parameters instead of starting a process.
 */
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
using _talraNo.Activation;
using Microsoft.Extensions.DependencyInjection;
using talraNo.Tests.Calls;
using Xunit;
using Fake = talraNo.Tests.Calls.RingtoneRulesTests.Fake;

namespace talraNo.Tests.Integrations;

/// <summary>
/// Job 6, CRM: ExternalApplicationRunnerImpl (a startup action of App's container, CallsHarness) with the CRM
/// setting on launches the external app for an incoming softphone call on stubs/vce once its PBX connection
/// (LcCallId) is known. The rules (sanitized caller data, no launch while dialing or with the setting off) with the
/// app's settings and ExernalAppInputSanitizer, over a call list double (a call that reports its state and resolved
/// info). The launcher records instead of starting a process.
/// </summary>
[Collection(nameof(CallJobsTests))]
public class CrmLaunchTests
{
    /// <summary>
    /// Only LaunchExternalApp records anything; the other launch methods complete without doing
    /// anything.
    /// </summary>
    private sealed class Launcher : IAppLauncher
    {
        public readonly List<(string Path, string Parameters)> Launched = [];
        public Task LaunchEmailClientAsync(string email) => Task.CompletedTask;
        public Task OpenUriInDefaultAppAsync(Uri uri) => Task.CompletedTask;
        public void LaunchExternalApp(string path, string parameters = null) => Launched.Add((path, parameters));
        public Task LaunchFileAsync(string filePath) => Task.CompletedTask;
    }

    /// <summary>
    /// Fake answers members by name. Observable.Return emits at once, so the call's single state
    /// and its resolved info (incoming, number "100", given name, LcCallId 7) are there as soon as
    /// it is subscribed.
    /// </summary>
    private static ICall Call(CallStatus status, string name) => Fake.Create<ICall>(
        ("get_Id", "c1"),
        ("GetCallStateStream", Observable.Return(new CallState(status, false, false, false))),
        ("GetResolvedCallInfoStream", Observable.Return(new CallInfo(Direction.Incoming, "100", true, ResolvedName: name, LcCallId: 7))));

    [Fact]
    public async Task IncomingSoftphoneCallLaunchesTheAppWithItsCallerData()
    {
        var launcher = new Launcher();
        using var h = new CallsHarness(s => s.AddSingleton<IAppLauncher>(launcher));
        await h.SignIn();
        await h.AcceptEula();
        var settings = h.Get<_BRIVOLIA.Client.Util.Settings.ISettingsService>();
        // Setting descriptors are found by name in the app's registry; see Harness.Setting.
        await settings.Save(Harness.Setting<BoolSettingDescriptor>("CrmIntegration"), true);
        await settings.Save(Harness.Setting<EnumSettingDescriptor<CrmIntegrationAction>>("CrmIntegrationActionSetting"), CrmIntegrationAction.OpenApp);
        await settings.Save(Harness.Setting<EnumSettingDescriptor<SelectedNotifyWhenCallStateOptions>>("NotifyWhenCallStateOption"), SelectedNotifyWhenCallStateOptions.Ringing);
        await settings.Save(Harness.Setting<StringSettingDescriptor>("LaunchExternalAppPath"), "crm");
        await settings.Save(Harness.Setting<StringSettingDescriptor>("LaunchExternalAppParameters"), "--who %CallerDisplayName% %CallerNumber%");
        // What the app's start runs (ActivationService) is made by App's container.
        Assert.Single(h.App.GetServices<IStartupActions>().OfType<ExternalApplicationRunnerImpl>());

        CallsHarness.vce_stub_IncomingCall(h.Extension, "0123456789", "Eve Doe");
        // Polls every 20 ms until at least one launch is recorded.
        await CallsHarness.Wait(Observable.Interval(TimeSpan.FromMilliseconds(20)).StartWith(0), _ => launcher.Launched.Count > 0);
        // %CallerDisplayName% is replaced in quotes and %CallerNumber% without them.
        Assert.Equal([("crm", "--who \"Eve Doe\" 0123456789")], launcher.Launched);
    }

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
        // A BehaviorSubject hands its current one-call list to any subscriber immediately.
        var calls = new BehaviorSubject<ImmutableList<ICall>>([Call(status, name)]);

        // The assertion follows construction without waiting, so any launch has happened by the
        // time the constructor returns.
        _ = new ExternalApplicationRunnerImpl(launcher, settings, Harness.Logs(),
            Fake.Create<ICallManager>(("get_CallsStream", calls)),
            Fake.Create<INumberSanitizer>(("SanitizeInput", "100")), new ExernalAppInputSanitizer());

        Assert.Equal(expected == null ? [] : [("crm", expected)], launcher.Launched);
    }
}
