using System.Reactive.Linq;
using _talraNo.Data.Dialer;
using _talraNo.Data.License;
using _talraNo.Telephony;
using _talraNo.Telephony.Phones;
using NSubstitute;
using talraNo.Tests.Network;
using Xunit;
using static talraNo.Tests.Engine.EngineHarness;

namespace talraNo.Tests.Calls;

/// <summary>
/// Jobs 4 and 5 through LocalConnectionServiceImpl and PhoneControlServiceImpl as App registers them, over a
/// signed-in session on stubs/pbx with a desk phone (--Pbx:DeskPhone=on): the call ringing on the desk phone
/// shows from the session's state; answer, recording, barge-in and divert send their requests and the PBX's
/// changes come back; the phones list names the desk phone, and a call placed on it shows as dialing.
/// </summary>
public class OtherPhonesTests
{
    [Fact]
    public async Task CallsOnTheDeskPhoneShowAndAreControlled()
    {
        using var net = new NetworkHarness("--Pbx:DeskPhone=on");
        await net.Get<ILicenseService>().AcceptLicense();
        var profile = await net.SignIn();
        await net.Connected(profile);
        var calls = net.Make<LocalConnectionServiceImpl>(Substitute.For<INumberSanitizer>());
        var phones = net.Make<PhoneControlServiceImpl>();
        Task<LocConnection> Call(Func<LocConnection, bool> until) =>
            Wait(calls.GetLocalConnections(profile).Select(l => l.FirstOrDefault()), lc => lc != null && until(lc));

        var ringing = await Call(lc => lc.ConnectionStatus == LocConnection.Status.Ringing);
        Assert.Equal("0123456789", ringing.Other.Number);
        await calls.AnswerCall(profile, ringing.Id).Timeout(SignInTests.Wait);
        var connected = await Call(lc => lc.ConnectionStatus == LocConnection.Status.Connected);
        await calls.ManageRecording(profile, connected, true).Timeout(SignInTests.Wait);
        await Call(lc => lc.RecStatus == LocConnection.RecordingStatus.On);
        await calls.BargeIn(profile, connected.Id, BargeInMode.Listen).Timeout(SignInTests.Wait);
        await calls.Divert(profile, connected.Id, "1001", false).Timeout(SignInTests.Wait);
        await Wait(calls.GetLocalConnections(profile), l => l.Count == 0);

        var deskPhone = Assert.Single(await Wait(phones.CreatePhonesStream(profile), l => l.Count > 0));
        Assert.True(deskPhone.UaCSTA);
        var id = await phones.CreateRemoteCall(profile, "0987654321", deskPhone.Contact).Timeout(SignInTests.Wait);
        var dialing = await Call(lc => lc.Id == id);
        Assert.Equal((LocConnection.Status.Dialing, "0987654321"), (dialing.ConnectionStatus, dialing.Other.Number));
    }
}
