/*
 * Both tests sign in with CallsHarness and share the CallJobsTests collection, so they never run
 * beside the call tests on the same PBX stub. The first test uses the forwarding services
 * directly. It reads a status's settings, saves an external no-answer destination and a new
 * no-answer time, waits for the info stream to show them, and reads the destination back through
 * its own service. The second test drives the status page view model and answers its timeout
 * dialog from the test.
 */
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.CallForwarding;
using _talraNo.Data.CallForwarding.Enums;
using _talraNo.Data.CallForwarding.Models;
using _talraNo.Data.CallForwarding.UI;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Util;
using ReactiveUI;
using talraNo.Tests.Calls;
using Xunit;
using static talraNo.Tests.Presence.PresenceHarness;

namespace talraNo.Tests.Colleagues;

/// <summary>
/// Job 4 against the PBX stand-in: a status's forwarding rules read, changed and saved, through the forwarding
/// services and CallForwardingActiveStatusSettingsVm as App's container makes them (signed in on App's login page: CallsHarness).
/// </summary>
[Collection(nameof(CallJobsTests))]
public class CallForwardingTests
{
    [Fact]
    public async Task ChangeADestinationAndTheNoAnswerTime_ThenReadThemBack()
    {
        using var app = await CallsHarness.Ready();
        var settings = app.Get<ICallForwardingSettingsService>();
        var stream = settings.GetInfoStream(app.Profile.Guid, string.Empty, FwProfileType.Available, Observable.Return(Unit.Default));

        // Until waits for the first result that matches; the read starts with a no-answer time of
        // 20.
        var info = (await Until(stream, r => r.IsSuccess() && r.Value != null)).Value;
        Assert.Equal(20, info.ActiveStatusInfo.NoAnswerTimeout);
        // The update services take a profile built from the values just read.
        var profile = new CallForwardingProfileInfo(app.Profile.Guid, info.Extension, info.Id, info.Name, info.HideTargetExtension);

        var destination = new CallForwardingDestinationSettings(info.Extension, info.MobileNumber, FwProfileType.Available,
            CallForwardingDestinationSettingsType.NoAnswerExternal, CallForwardingDestinationType.ExternalNumber, "0761234", null, false, null);
        // Each update is bounded by Timeout(Wait) and must report success.
        Assert.True((await app.Get<ICallForwardingDestinationSettingsUpdateService>().Update(profile, destination).Timeout(Wait)).IsSuccess());
        Assert.True((await app.Get<ICallForwardingSettingsUpdateService>()
            .UpdateValue(profile, CallForwardingIntervalSettingsType.NoAnswerTimeout, 35).Timeout(Wait)).IsSuccess());

        // Waits until the info stream shows the new time, 35, which proves the save reached the
        // read side.
        info = (await Until(stream, r => r.Value?.ActiveStatusInfo.NoAnswerTimeout == 35)).Value;
        Assert.Contains("0761234", info.ActiveStatusInfo.NoAnswerExternalDestination);
        Assert.Equal(info.ActiveStatusInfo.NoAnswerInternalDestination, info.ActiveStatusInfo.BusyOrUnregisteredInternalDestination); // untouched: still send busy

        // Read back through the destination service, which must keep the type and number just
        // saved.
        var saved = (await Until(app.Get<ICallForwardingDestinationSettingsService>().GetInfoStream(app.Profile.Guid, string.Empty,
            FwProfileType.Available, CallForwardingDestinationSettingsType.NoAnswerExternal), r => r.Value != null)).Value;
        Assert.Equal((CallForwardingDestinationType.ExternalNumber, "0761234"), (saved.DestinationType, saved.Number));
    }

    [Fact]
    public async Task TheAvailableStatusPage_SavesTheNoAnswerTimeFromItsDialog()
    {
        using var app = await CallsHarness.Ready();
        var page = app.Get<CallForwardingActiveStatusSettingsVm>();
        // The dialog handler accepts and adds 10 to the time shown, so 20 becomes 30.
        page.NoAnswerTimeoutInteraction.RegisterHandler(dialog => dialog.SetOutput(new InteractionResult<int>(true, dialog.Input + 10)));
        using var active = page.Activator.Activate();
        // Args selects the Available status of the signed-in profile.
        page.Args = new CallForwardingStatusSettingsArgs(app.Profile.Guid, string.Empty, FwProfileType.Available);

        await Until(page.WhenAnyValue(vm => vm.NoAnswerTimeout), timeout => timeout == 20);
        // Executing the command raises NoAnswerTimeoutInteraction, which the handler registered
        // above answers.
        page.ShowNoAnswerTimeoutDialog.Execute(null);
        await Until(page.WhenAnyValue(vm => vm.NoAnswerTimeout), timeout => timeout == 30);
    }
}
