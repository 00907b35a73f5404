using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Conferences;
using MyPhone.Notifications;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 7 (in an active conference: add, mute and drop a participant) through
/// ActiveConferenceServiceImpl, as App.xaml.cs registers it, over a signed-in session; the PBX
/// stand-in runs the conference (stubs/pbx/Conferences.cs) and the session state follows it.
/// ConferenceVm, which drives it, waits on Telephony.Core's and Data/Shared's types.
/// </summary>
public sealed class ActiveConferenceTests : IDisposable
{
    private readonly PbxStandIn _pbx = new();
    private PresenceHarness _app;
    private string Profile => _app.Profile;
    private static readonly ConferencePin Pin = new("4321");

    [Fact]
    public async Task AddMuteAndDropAParticipant()
    {
        _app = await PresenceHarness.SignIn(_pbx);
        var manager = _app.Manager;
        var conferences = new ActiveConferenceServiceImpl(manager);
        var state = (await manager.GetSession(Profile).FirstAsync()).State.ConferencesStream;
        Task<ConferenceParticipant[]> Participants(Func<ConferenceParticipant[], bool> until) => state
            .Select(list => list?.Items.SingleOrDefault(c => c.PinCode == Pin.Value)?.Participants.Items.ToArray() ?? [])
            .FirstAsync(until).Timeout(SignInTests.Wait).ToTask();

        await conferences.AddParticipant(Profile, Pin, "2002").Timeout(SignInTests.Wait);
        var added = (await Participants(ps => ps.Any(p => p.Number == "2002"))).Single(p => p.Number == "2002");
        var id = new ConfParticipantId(added.Id);

        await conferences.MuteParticipant(Profile, Pin, id, true).Timeout(SignInTests.Wait);
        await Participants(ps => ps.Any(p => p.Id == added.Id && p.Status == ConferenceParticipantStatus.Muted));
        await conferences.MuteParticipant(Profile, Pin, id, false).Timeout(SignInTests.Wait);
        await Participants(ps => ps.Any(p => p.Id == added.Id && p.Status == ConferenceParticipantStatus.Connected));

        await conferences.DropParticipant(Profile, Pin, id).Timeout(SignInTests.Wait);
        Assert.Equal(["1000"], (await Participants(ps => ps.All(p => p.Id != added.Id))).Select(p => p.Number));
    }

    public void Dispose()
    {
        _app?.Dispose();
        _pbx.Dispose();
    }
}
