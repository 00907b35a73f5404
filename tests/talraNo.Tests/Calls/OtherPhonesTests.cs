using System.Reactive.Linq;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Phones;
using talraNo.Tests.Network;
using Xunit;
using static talraNo.Tests.Calls.CallsHarness;

namespace talraNo.Tests.Calls;

/// <summary>
/// The user's calls at the PBX (local connections). Jobs 4 and 5 through App's ILocalConnectionService,
/// IPhoneDeviceSelector and ICallManager, signed in to stubs/pbx with a desk phone (--Pbx:DeskPhone=on): the call
/// ringing on the desk phone shows from the session's state; answer, recording, barge-in and drop send their requests
/// and the PBX's changes come back; the phones list names the desk phone, and with it chosen a call is placed on it
/// and shows as dialing. The softphone's own calls (stubs/vce tells the PBX of them) are found at the PBX by their
/// SIP dialog: recorded on and off, and diverted by the PBX, which ends the call on the engine.
/// </summary>
[Collection(nameof(CallJobsTests))]
public class OtherPhonesTests
{
    [Fact]
    public async Task CallsOnTheDeskPhoneShowAndAreControlled()
    {
        using var h = await Ready("--Pbx:DeskPhone=on");
        var profile = h.Profile.Guid;
        var calls = h.Get<ILocalConnectionService>();
        Task<LocConnection> Call(Func<LocConnection, bool> until) =>
            Wait(calls.GetLocalConnections(profile).Select(l => l.FirstOrDefault()), lc => lc != null && until(lc));

        var ringing = await Call(lc => lc.ConnectionStatus == LocConnection.Status.Ringing);
        Assert.Equal("0123456789", ringing.Other.Number);
        await calls.AnswerCall(profile, ringing.Id).Timeout(SignInTests.Wait);
        var connected = await Call(lc => lc.ConnectionStatus == LocConnection.Status.Connected);
        await calls.ManageRecording(profile, connected, true).Timeout(SignInTests.Wait);
        await Call(lc => lc.RecStatus == LocConnection.RecordingStatus.On);
        await calls.BargeIn(profile, connected.Id, BargeInMode.Listen).Timeout(SignInTests.Wait);
        await calls.Drop(profile, connected.Id, null).Timeout(SignInTests.Wait);
        await Wait(calls.GetLocalConnections(profile), l => l.Count == 0);

        var phones = h.Get<IPhoneDeviceSelector>();
        var deskPhone = Assert.Single(await Wait(phones.ItemsStream, l => l.Count > 0)).Device;
        Assert.True(deskPhone.UaCSTA);
        phones.SelectDevice(deskPhone);
        await Wait(phones.SelectedDeviceStream, d => d == deskPhone);
        var call = await Wait(h.Manager.MakeCall(new CallInitData("0987654321", "")));
        var dialing = await Call(lc => lc.ConnectionStatus == LocConnection.Status.Dialing);
        Assert.Equal("0987654321", dialing.Other.Number);
        Assert.IsType<RemoteCall>(call);
    }

    [Fact]
    public async Task SoftphoneCallsAreRecordedAndDivertedAtThePbx()
    {
        using var h = await Ready();
        var call = await Wait(h.Manager.MakeCall(new CallInitData("0987654321", "")));
        await State(call, s => s.Status == CallStatus.Active);
        // Offered once the PBX knows the connection: the user may record, and the call can be transferred.
        await Wait(call.GetCallCapabilities(), c => c.CanControlRecord);
        call.ToggleRecord();
        await Wait(call.GetCallCapabilities(), c => c.IsRecordActive);
        call.ToggleRecord();
        Assert.Equal(LocConnection.RecordingStatus.Paused, (await Wait(call.LcStream, lc => lc.RecStatus != LocConnection.RecordingStatus.On)).RecStatus);

        vce_stub_IncomingCall(h.Extension, "0123456789", "Outside Caller");
        var incoming = (await h.Calls(c => c.Count == 2)).Single(c => c != call);
        await Wait(incoming.GetCallCapabilities(), c => c.CanDivert);
        // The PBX diverts it and hangs up on the engine: the call leaves the app.
        incoming.DivertTo("1001");
        Assert.Same(call, Assert.Single(await h.Calls(c => c.Count == 1)));
    }
}
