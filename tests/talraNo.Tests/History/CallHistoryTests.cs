using System.Reactive.Linq;
using _talraNo.Data.CallHistory;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Network.MyPhone.Authentication;
using _talraNo.Data.Util;
using Microsoft.Extensions.Logging.Abstractions;
using MyPhone.Notifications;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 1 through CallHistoryServiceImpl (what App.xaml.cs registers for ICallHistoryService) over a
/// signed-in session with the PBX stand-in's call log (stubs/pbx/History.cs). CallHistoryPageVm,
/// which drives it, waits on the shared menus (Data/Shared).
/// </summary>
public sealed class CallHistoryTests : IDisposable
{
    private const string Profile = "profile";
    private readonly PbxStandIn _pbx = new();
    private IMyPhoneSession _session;

    /// <summary>Hands the one signed-in session out, as MyPhoneManagerImpl does for the active profile.</summary>
    private sealed class OneSession(IMyPhoneSession session) : IMyPhoneManager
    {
        public void SetActivityState(bool active) { }
        public void TriggerReconnectAttempt() { }
        public IObservable<MyPhoneManagerState> StateStream => Observable.Never<MyPhoneManagerState>();
        public IObservable<IMyPhoneSession> GetSession(string profileGuid) => Observable.Return(session);
    }

    private sealed class KeyLocalization : ILocalizationService
    {
        public string GetString(string localizationKey) => localizationKey;
        public string GetString(string localizationKey, params object[] formatParams) => localizationKey;
    }

    private async Task<ICallHistoryService> SignIn()
    {
        var registry = SignInTests.NewRegistry();
        var tokens = SignInTests.NewTokenService(registry);
        var log = new SerilogFactory();
        var scheduler = new SchedulerProviderImpl();
        var auth = await tokens.WebClientLogin(_pbx.BaseUrl, PbxStandIn.Username, PbxStandIn.Password).Timeout(SignInTests.Wait);
        var authData = await new JwtAuthenticator(new HttpClientCore(), registry, null, tokens, log, scheduler)
            .CreateSession(MyPhoneUrlUtils.CreateFromBaseUrl(_pbx.BaseUrl), auth.Token).Timeout(SignInTests.Wait);
        var asserts = (IAsserts)Activator.CreateInstance(typeof(IAsserts).Assembly.GetType("_talraNo.Data.Util.AssertsImpl")!, scheduler, log)!;
        _session = new MyPhoneSessionImpl(Profile, authData,
            new MyPhoneHttpClient(new HttpClientCore(), NullLogger<MyPhoneHttpClient>.Instance), log, scheduler, null, asserts);
        await _session.StatusStream.FirstAsync(s => s == SessionStatus.Connected).Timeout(SignInTests.Wait);
        // The stand-in's log has no contacts, so the contact service is not asked.
        return new CallHistoryServiceImpl(new OneSession(_session), new KeyLocalization(), null);
    }

    private static async Task<CallHistoryRequestResult> Page(ICallHistoryService history, CallHistoryRecordType type, int offset = 0)
    {
        var result = await history.GetPage(Profile, "", type, offset, 5).Timeout(SignInTests.Wait);
        Assert.True(result.IsSuccess(), result.IsSuccess() ? "" : result.Error.ToString());
        return result.Value;
    }

    [Fact]
    public async Task HistoryPagesDeletesAndMarksQueueCallsDealtWith()
    {
        var history = await SignIn();

        var first = await Page(history, CallHistoryRecordType.Any);
        var second = await Page(history, CallHistoryRecordType.Any, 5);
        Assert.Equal(["2012", "2011", "2010", "2009", "2008"], first.Records.Select(r => r.PartyNumber));
        Assert.Equal("2007", second.Records[0].PartyNumber);
        Assert.All((await Page(history, CallHistoryRecordType.Missed)).Records, r => Assert.Equal(CallHistoryRecordType.Missed, r.Type));

        var abandoned = await Page(history, CallHistoryRecordType.Abandoned);
        Assert.Equal(2, abandoned.Records.Count);
        var queueCall = abandoned.Records[0];
        Assert.Equal(CallHistoryRecordType.Abandoned, queueCall.Type);
        var dealt = await history.UpdateQueueDealStatus(Profile, queueCall.Id, "800", QueueCallDealStatus.Dealt).Timeout(SignInTests.Wait);
        Assert.True(dealt.IsSuccess());
        Assert.Equal(QueueCallDealStatus.Dealt, (await Page(history, CallHistoryRecordType.Abandoned)).Records[0].QueueDealStatus);
        await history.DeleteQueueCall(Profile, queueCall.Id, "800").Timeout(SignInTests.Wait);
        Assert.Single((await Page(history, CallHistoryRecordType.Abandoned)).Records);

        await history.DeleteRegularCall(Profile, first.Records[0].Id).Timeout(SignInTests.Wait);
        Assert.Equal("2011", (await Page(history, CallHistoryRecordType.Any)).Records[0].PartyNumber);
        await history.DeleteAllRegularCalls(Profile).Timeout(SignInTests.Wait);
        Assert.Empty((await Page(history, CallHistoryRecordType.Any)).Records);
    }

    public void Dispose()
    {
        (_session as IDisposable)?.Dispose();
        _pbx.Dispose();
    }
}
