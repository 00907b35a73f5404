using System.Reactive.Linq;
using _talraNo.Data.Conferences;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using talraNo.Tests.Calls;
using Xunit;
using static talraNo.Tests.Calls.CallsHarness;

namespace talraNo.Tests.History;

/// <summary>
/// Job 7 (merge two calls into a private conference) through App's container (CallsHarness): two softphone calls
/// on stubs/vce, which the PBX stand-in knows by their SIP dialog; a call's CreatePrivateConference hands the other
/// call to CallInfoServiceImpl's conference handling, which waits for both local connections to be connected and
/// transferable and asks ConferenceServiceImpl.CreatePrivateConf to join them. The PBX moves both other parties into
/// the user's private conference and hangs up the two calls on the engine.
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class PrivateConferenceTests
{
    [Fact]
    public async Task TwoSoftphoneCallsMergeIntoThePrivateConference()
    {
        using var h = await Ready();
        var first = await Wait(h.Manager.MakeCall(new CallInitData("0123456789", "")));
        var second = await Wait(h.Manager.MakeCall(new CallInitData("0987654321", "")));
        await State(second, s => s.Status == CallStatus.Active);

        var conferenceCall = Wait(first.PrivateConferenceCallIdStream);
        first.CreatePrivateConference(second);
        // Neither call was a conference: the conference call is the other one.
        Assert.Equal(second.Id, await conferenceCall);
        var conf = await Wait(h.Get<IConferenceService>().GetConferencesStream(h.Profile.Guid).Select(l => l.FirstOrDefault(c => c.IsMyPrivate)),
            c => c?.Participants.Count == 3);
        // The app sends both join requests at once (Zip), so the PBX may add the two calls in either order.
        Assert.Equal([h.Extension, "0123456789", "0987654321"],
            conf.Participants.Select(p => p.Number).OrderBy(n => n != h.Extension).ThenBy(n => n));
        await h.Calls(c => c.IsEmpty);
    }
}
