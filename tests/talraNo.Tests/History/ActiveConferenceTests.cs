using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Conferences;
using NSubstitute;
using talraNo.Tests.Calls;
using talraNo.Tests.Network;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 7 (in an active conference: add, mute and drop participants) through the conference page's ConferenceVm and
/// its contact picker's AddConfParticipantsVm as App's container makes them, signed in on the login page to the PBX
/// stand-in with its team (CallsHarness); both reach the SharedConferenceVm App's storage makes. The
/// stand-in runs conference 4321 (stubs/pbx/Conferences.cs) and its lookup finds the colleagues (stubs/pbx/PhoneBook.cs).
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class ActiveConferenceTests
{
    private static Task Until(Func<bool> check) =>
        Observable.Interval(TimeSpan.FromMilliseconds(50)).FirstAsync(_ => check()).Timeout(SignInTests.Wait).ToTask();

    [Fact]
    public async Task ATypedNumberAndAPickedColleagueJoinAndAreMutedUnmutedAndDropped()
    {
        using var app = await CallsHarness.Ready(PresenceHarness.Team);
        var navigation = app.Navigation;
        var conf = (await app.Get<IConferenceService>().GetConferencesStream(app.Profile.Guid).FirstAsync(l => l.Count > 0)
            .Timeout(SignInTests.Wait)).Single();
        // The conference page, shown, hands its view model the page's arguments (ConferencePage.xaml.cs).
        var page = app.Get<ConferenceVm>();
        using var shown = page.Activator.Activate();
        page.Shared.Args = new ConferencePageArgs(conf.ProfileGuid, conf.Id, conf.ScheduleId, conf.Pin);
        await Until(() => page.CanManageParticipants);

        // The picker it opens: a typed number and a colleague from the list, applied to the running conference.
        page.OpenContactPicker.Execute(null);
        var picker = app.Get<AddConfParticipantsVm>();
        picker.Args = (AddConfParticipantsVmArgs)navigation.ReceivedCalls().Last().GetArguments()[1];
        using var picking = picker.Activator.Activate();
        picker.SearchText = "2002";
        await picker.AddRawNumber.Execute().Timeout(SignInTests.Wait);
        AddConfParticipantsItem Colleague() =>
            picker.Items.ToArray().FirstOrDefault(i => i.ContactItem.ContactCardArgument.ExtensionInfo?.ExtensionWithoutPrefix == "1001");
        await Until(() => Colleague() != null);
        await picker.SelectContact.Execute(Colleague()).Timeout(SignInTests.Wait);
        await picker.ApplyChanges.Execute().Timeout(SignInTests.Wait);
        IConfParticipantItem Item(string number) => page.Shared.Items.ToArray().FirstOrDefault(i => i.ConferenceParticipantNumber == number);
        await Until(() => Item("2002") != null && Item("1001") != null);

        // Muting and unmuting 1001, then dropping 2002: the list follows each.
        page.MuteParticipant.Execute(Item("1001"));
        await Until(() => Item("1001")?.State?.IsMuted == true);
        page.UnmuteParticipant.Execute(Item("1001"));
        await Until(() => Item("1001")?.State is { IsMuted: false, CanMute: true });
        page.DisconnectParticipant.Execute(Item("2002"));
        await Until(() => Item("2002") == null && Item("1001") != null);
    }
}
