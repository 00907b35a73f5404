using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.CallForwarding;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.CallForwarding.UI;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using Microsoft.Extensions.DependencyInjection;
using ReactiveUI;
using talraNo.Tests.AppStart;
using talraNo.Tests.Presence;
using Xunit;
using static talraNo.Tests.Presence.PresenceHarness;

namespace talraNo.Tests.Colleagues;

/// <summary>
/// Job 4 against the PBX stand-in: a status's forwarding rules read, changed and saved, through the forwarding
/// services and CallForwardingActiveStatusSettingsVm as App's container makes them (signed in as PresenceHarness does).
/// </summary>
public class CallForwardingTests
{
    private static ServiceProvider App(PresenceHarness pbx) =>
        AppContainerTests.BuildFromApp(s => s.AddSingleton(pbx.Manager).AddSingleton<IProfileRegistry>(pbx.Registry));

    [Fact]
    public async Task ChangeADestinationAndTheNoAnswerTime_ThenReadThemBack()
    {
        using var pbx = await Start();
        using var app = App(pbx);
        var settings = app.GetRequiredService<ICallForwardingSettingsService>();
        var stream = settings.GetInfoStream(pbx.Profile, string.Empty, FwProfileType.Available, Observable.Return(Unit.Default));

        var info = (await Until(stream, r => r.IsSuccess() && r.Value != null)).Value;
        Assert.Equal(20, info.ActiveStatusInfo.NoAnswerTimeout);
        var profile = new CallForwardingProfileInfo(pbx.Profile, info.Extension, info.Id, info.Name, info.HideTargetExtension);

        var destination = new CallForwardingDestinationSettings(info.Extension, info.MobileNumber, FwProfileType.Available,
            CallForwardingDestinationSettingsType.NoAnswerExternal, CallForwardingDestinationType.ExternalNumber, "0761234", null, false, null);
        Assert.True((await app.GetRequiredService<ICallForwardingDestinationSettingsUpdateService>().Update(profile, destination).Timeout(Wait)).IsSuccess());
        Assert.True((await app.GetRequiredService<ICallForwardingSettingsUpdateService>()
            .UpdateValue(profile, CallForwardingIntervalSettingsType.NoAnswerTimeout, 35).Timeout(Wait)).IsSuccess());

        info = (await Until(stream, r => r.Value?.ActiveStatusInfo.NoAnswerTimeout == 35)).Value;
        Assert.Contains("0761234", info.ActiveStatusInfo.NoAnswerExternalDestination);
        Assert.Equal(info.ActiveStatusInfo.NoAnswerInternalDestination, info.ActiveStatusInfo.BusyOrUnregisteredInternalDestination); // untouched: still send busy

        var saved = (await Until(app.GetRequiredService<ICallForwardingDestinationSettingsService>().GetInfoStream(pbx.Profile, string.Empty,
            FwProfileType.Available, CallForwardingDestinationSettingsType.NoAnswerExternal), r => r.Value != null)).Value;
        Assert.Equal((CallForwardingDestinationType.ExternalNumber, "0761234"), (saved.DestinationType, saved.Number));
    }

    [Fact]
    public async Task TheAvailableStatusPage_SavesTheNoAnswerTimeFromItsDialog()
    {
        using var pbx = await Start();
        using var app = App(pbx);
        var page = app.GetRequiredService<CallForwardingActiveStatusSettingsVm>();
        page.NoAnswerTimeoutInteraction.RegisterHandler(dialog => dialog.SetOutput(new InteractionResult<int>(true, dialog.Input + 10)));
        using var active = page.Activator.Activate();
        page.Args = new CallForwardingStatusSettingsArgs(pbx.Profile, string.Empty, FwProfileType.Available);

        await Until(page.WhenAnyValue(vm => vm.NoAnswerTimeout), timeout => timeout == 20);
        page.ShowNoAnswerTimeoutDialog.Execute(null);
        await Until(page.WhenAnyValue(vm => vm.NoAnswerTimeout), timeout => timeout == 30);
    }
}
