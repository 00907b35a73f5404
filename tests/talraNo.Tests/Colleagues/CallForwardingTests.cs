using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.CallForwarding;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.CallForwarding.UI;
using _talraNo.Data.Contacts;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Util;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.Presence;
using Xunit;
using talraNo.Tests.Presence;
using static talraNo.Tests.Presence.PresenceHarness;

namespace talraNo.Tests.Colleagues;

/// <summary>Job 4 against the PBX stand-in: a status's forwarding rules read, changed and saved.</summary>
public class CallForwardingTests
{
    private static CallForwardingSettingsService Settings(PresenceHarness pbx, out INameFormatService names)
    {
        names = Substitute.For<INameFormatService>();
        names.IsFamilyNameFirstStream.Returns(Observable.Return(false));
        return new CallForwardingSettingsService(PresenceHarness.Keys, names, pbx.Manager,
            Substitute.For<IContactResolver>(), new FwProfileParserImpl(PresenceHarness.Keys), pbx.Scheduler);
    }

    [Fact]
    public async Task ChangeADestinationAndTheNoAnswerTime_ThenReadThemBack()
    {
        using var pbx = await Start();
        var settings = Settings(pbx, out var names);
        var stream = settings.GetInfoStream(pbx.Profile, string.Empty, FwProfileType.Available, Observable.Return(Unit.Default));

        var info = (await Until(stream, r => r.IsSuccess() && r.Value != null)).Value;
        Assert.Equal(20, info.ActiveStatusInfo.NoAnswerTimeout);
        var profile = new CallForwardingProfileInfo(pbx.Profile, info.Extension, info.Id, info.Name, info.HideTargetExtension);

        var destination = new CallForwardingDestinationSettings(info.Extension, info.MobileNumber, FwProfileType.Available,
            CallForwardingDestinationSettingsType.NoAnswerExternal, CallForwardingDestinationType.ExternalNumber, "0761234", null, false, null);
        Assert.True((await new CallForwardingDestinationSettingsUpdateService(pbx.Manager).Update(profile, destination).Timeout(Wait)).IsSuccess());
        Assert.True((await new CallForwardingSettingsUpdateService(pbx.Manager)
            .UpdateValue(profile, CallForwardingIntervalSettingsType.NoAnswerTimeout, 35).Timeout(Wait)).IsSuccess());

        info = (await Until(stream, r => r.Value?.ActiveStatusInfo.NoAnswerTimeout == 35)).Value;
        Assert.Contains("0761234", info.ActiveStatusInfo.NoAnswerExternalDestination);
        Assert.Equal(info.ActiveStatusInfo.NoAnswerInternalDestination, info.ActiveStatusInfo.BusyOrUnregisteredInternalDestination); // untouched: still send busy

        var destinations = new CallForwardingDestinationSettingsService(PresenceHarness.Keys, names, pbx.Manager,
            Substitute.For<IContactResolver>(), new FwProfileParserImpl(PresenceHarness.Keys), pbx.Scheduler, pbx.Log);
        var saved = (await Until(destinations.GetInfoStream(pbx.Profile, string.Empty, FwProfileType.Available,
            CallForwardingDestinationSettingsType.NoAnswerExternal), r => r.Value != null)).Value;
        Assert.Equal((CallForwardingDestinationType.ExternalNumber, "0761234"), (saved.DestinationType, saved.Number));
    }

    [Fact]
    public async Task TheAvailableStatusPage_SavesTheNoAnswerTimeFromItsDialog()
    {
        using var pbx = await Start();
        var schedulers = Substitute.For<ISchedulerProvider>();
        schedulers.Main.Returns(System.Reactive.Concurrency.Scheduler.Default);
        var page = new CallForwardingActiveStatusSettingsVm(pbx.Log, schedulers, Settings(pbx, out _),
            new CallForwardingSettingsUpdateService(pbx.Manager), new CallForwardingDestinationSettingsUpdateService(pbx.Manager), PresenceHarness.Keys);
        page.NoAnswerTimeoutInteraction.RegisterHandler(dialog => dialog.SetOutput(new InteractionResult<int>(true, dialog.Input + 10)));
        page.Activator.Activate();
        page.Args = new CallForwardingStatusSettingsArgs(pbx.Profile, string.Empty, FwProfileType.Available);

        await Until(page.WhenAnyValue(vm => vm.NoAnswerTimeout), timeout => timeout == 20);
        page.ShowNoAnswerTimeoutDialog.Execute(null);
        await Until(page.WhenAnyValue(vm => vm.NoAnswerTimeout), timeout => timeout == 30);
    }
}
