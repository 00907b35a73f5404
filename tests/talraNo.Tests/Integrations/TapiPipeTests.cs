using System.Collections.Immutable;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Activation;
using _talraNo.Data.Dialer;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Tapi;
using TapiStub;
using Xunit;
using Fake = talraNo.Tests.Calls.RingtoneRulesTests.Fake;

namespace talraNo.Tests.Integrations;

/// <summary>
/// Job 5, TAPI: TapiManagerImpl with the setting on, its TapiPipeClient connected to the stand-in
/// TAPI server (stubs/tapi). CallManagerImpl and DialerModelImpl are not in main yet, so the call
/// list and the dialer are test doubles.
/// </summary>
public class TapiPipeTests
{
    // The pipe is named after the number: one per test process, as other test runs on the machine use the same name.
    private static readonly Profile Me = new("g", "Me", "2" + Environment.ProcessId, "", "", ReadOnlyList<string>.Empty, ReadOnlyList<string>.Empty, "", 0,
        ReadOnlyList<string>.Empty, default, ReadOnlyList<string>.Empty, ReadOnlyList<string>.Empty, true, "", "");

    [Fact]
    public async Task DialRequestMakesACallAndItsStatesGoBack()
    {
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(20));
        using var server = new TapiPipeServer(TapiPipeClient.PipeNamePrefix + Me.Number);
        using var settings = Harness.Settings();
        settings.Save(Harness.Setting<BoolSettingDescriptor>("TapiIntegration"), true).Wait();
        var calls = new BehaviorSubject<ImmutableList<ICall>>([]);
        var infos = new Subject<ReadOnlyList<AllCallInfo>>();
        var dialer = Harness.Recorder.Create<IDialerModel>(out var dialed);
        var connected = server.WaitForClientAsync(timeout.Token);

        _ = new TapiManagerImpl(Fake.Create<IProfileRegistry>(("GetActiveProfileStream", Observable.Return(Me))), Harness.Logs(),
            Fake.Create<ICallManager>(("get_CallsStream", calls), ("get_AllCallInfoStream", infos)), dialer, settings);
        await connected;
        await server.SendAsync("cmd=MAKE-CALL,callid=5,number=300");

        var reply = await server.ReadAsync(timeout.Token);
        Assert.Equal(("OK", "1"), (reply["status"], reply["__answ#"]));
        var (name, args) = Assert.Single(dialed.Calls);
        Assert.Equal(("MakeCall", "300"), (name, args[0]));

        var call = Fake.Create<ICall>(("get_Id", "c1"), ("get_AttachedData", args[2]));
        calls.OnNext([call]);
        infos.OnNext(ReadOnlyList<AllCallInfo>.Create(new AllCallInfo(call, new CallInfo(Direction.Outgoing, "300", true),
            new CallState(CallStatus.Dialing, false, false, false))));
        var ringBack = await server.ReadAsync(timeout.Token);
        Assert.Equal(("RINGBACK", "5", Me.Number, "300"), (ringBack["cmd"], ringBack["callid"], ringBack["originator"], ringBack["called_number"]));

        calls.OnNext([]);
        var ended = await server.ReadAsync(timeout.Token);
        Assert.Equal(("DISCONNECTED", "5"), (ended["cmd"], ended["callid"]));
    }
}
