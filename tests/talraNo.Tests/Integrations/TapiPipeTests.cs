using System.Reactive.Linq;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Activation;
using _talraNo.Telephony.Tapi;
using talraNo.Tests.Calls;
using TapiStub;
using Xunit;

namespace talraNo.Tests.Integrations;

/// <summary>
/// Job 5, TAPI: App's TapiManagerImpl (a startup action) with the setting on connects its TapiPipeClient to the
/// stand-in TAPI server (stubs/tapi), named after the signed-in extension; a dial request becomes a call on
/// stubs/vce through the dialer, its states go back, and a drop request ends it.
/// </summary>
[Collection(nameof(CallJobsTests))]
public class TapiPipeTests
{
    [Fact]
    public async Task DialRequestMakesACallItsStatesGoBackAndADropRequestEndsIt()
    {
        using var h = await CallsHarness.Ready();
        using var timeout = new CancellationTokenSource(Network.SignInTests.Wait);
        using var server = new TapiPipeServer(TapiPipeClient.PipeNamePrefix + h.Extension);
        var client = server.WaitForClientAsync(timeout.Token);
        await h.Get<ISettingsService>().Save(Harness.Setting<_talraNo.Data.Settings.BoolSettingDescriptor>("TapiIntegration"), true);
        _ = h.Get<ITapiManager>();
        await client;
        async Task<Dictionary<string, string>> Read(string cmd)
        {
            while (true)
                if (await server.ReadAsync(timeout.Token) is var message && message.GetValueOrDefault("cmd") == cmd)
                    return message;
        }

        await server.SendAsync("cmd=MAKE-CALL,callid=5,number=300");
        var reply = await Read("MAKE-CALL");
        Assert.Equal(("OK", "1"), (reply["status"], reply["__answ#"]));
        // The call's states go back once its caller info is resolved (the earlier ones may pass before).
        var connected = await Read("CONNECTED");
        Assert.Equal(("5", h.Extension, "300"), (connected["callid"], connected["originator"], connected["called_number"]));

        await server.SendAsync("cmd=DROP-CALL,callid=5");
        Assert.Equal("5", (await Read("DISCONNECTED"))["callid"]);
        await h.Calls(c => c.IsEmpty);
    }
}
