using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Conferences;
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using NSubstitute;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 7 (merge two calls into a private conference) on the app's merge path: a call's
/// CreatePrivateConference hands the other call to CallInfoServiceImpl's conference handling, which
/// waits for both local connections to be connected and transferable and asks
/// ConferenceServiceImpl.CreatePrivateConf to join them. The calls are the user's on the PBX stand-in's
/// desk phone (--Pbx:DeskPhone=on, LocalConnectionServiceImpl); the engine's softphone calls have no
/// PBX connection here. The other call is a double giving its connection and state.
/// </summary>
public sealed class PrivateConferenceTests : IDisposable
{
    private readonly PbxStandIn _pbx = new("--Pbx:DeskPhone=on");
    private PresenceHarness _app;

    [Fact]
    public async Task TwoConnectedCallsMergeIntoThePrivateConference()
    {
        _app = await PresenceHarness.SignIn(_pbx);
        var profile = _app.Profile;
        var schedulers = Substitute.For<ISchedulerProvider>();
        schedulers.Main.Returns(System.Reactive.Concurrency.Scheduler.Default);
        var lcs = new LocalConnectionServiceImpl(_app.Manager, Substitute.For<INumberSanitizer>());
        IObservable<LocConnection> Lc(int id) => lcs.GetLocalConnections(profile).Select(l => l.FirstOrDefault(lc => lc.Id == id));

        // The call ringing on the desk phone is answered; a second one is placed from it and answered too.
        await lcs.AnswerCall(profile, 31).Timeout(SignInTests.Wait);
        var second = await new PhoneControlServiceImpl(_app.Manager, null, PresenceHarness.Keys)
            .CreateRemoteCall(profile, "0987654321", $"sip:{PbxStandIn.Extension}@127.0.0.1:5070").Timeout(SignInTests.Wait);
        await lcs.AnswerCall(profile, second).Timeout(SignInTests.Wait);

        var conferences = (IConferenceService)Activator.CreateInstance(
            typeof(IConferenceService).Assembly.GetType("_talraNo.Data.Conferences.ConferenceServiceImpl")!,
            _app.Manager, PresenceHarness.Keys, null, null, null, new ActiveConferenceServiceImpl(_app.Manager), null, schedulers);
        var info = (ICallInfoService)Activator.CreateInstance(typeof(ICallInfoService).Assembly.GetType("_talraNo.Telephony.CallInfoServiceImpl")!,
            PresenceHarness.Keys, _app.Manager, null, null, conferences, schedulers, lcs, null, null, null);
        var secondLc = Lc(second);
        var other = Substitute.For<ICall>();
        other.Id.Returns("second");
        other.LcStream.Returns(secondLc);
        other.GetCallStateStream().Returns(Observable.Return(new CallState(CallStatus.Active, false, false, false)));
        var merge = new Subject<ICall>();
        var result = info.CreateConferenceHandlingStream(profile, "first", merge, Lc(31), _app.Log.Get<PrivateConferenceTests>())
            .FirstAsync().Timeout(SignInTests.Wait).ToTask();

        merge.OnNext(other);
        // Neither call was a conference: the conference call is the other one.
        Assert.Equal("second", (await result).GetValue());
        var conf = await conferences.GetConferencesStream(profile).Select(l => l.FirstOrDefault(c => c.IsMyPrivate))
            .FirstAsync(c => c?.Participants.Count == 3).Timeout(SignInTests.Wait);
        // The app sends both join requests at once (Zip), so the PBX may add the two calls in either order.
        Assert.Equal(["1000", "0123456789", "0987654321"], conf.Participants.Select(p => p.Number).OrderBy(n => n != "1000").ThenBy(n => n));
    }

    public void Dispose()
    {
        _app?.Dispose();
        _pbx.Dispose();
    }
}
