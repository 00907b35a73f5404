using System.Reactive.Linq;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Monitoring;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Panel;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using DynamicData;
using NSubstitute;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.Presence;

/// <summary>
/// Manager panel: PanelNavigationManagerImpl lists the views from the session (App: IPanelNavigationManager)
/// from stubs/pbx's call queue. (The selection is delivered on RxApp's main thread scheduler, which
/// reaches for WinRT's dispatcher on Linux and so is not followed here.)
/// </summary>
public class ManagerPanelTests
{
    [Fact]
    public async Task ViewsFillFromTheSession()
    {
        using var pbx = new PbxStandIn(PresenceHarness.Team);
        using var app = await PresenceHarness.SignIn(pbx);
        using var settings = new SettingsService(new MemoryStorageProvider());
        var keys = PresenceHarness.Keys;
        var navigation = new PanelNavigationManagerImpl(keys, app.Manager, app.Scheduler, settings, app.Asserts, app.Log, app.Registry);
        var views = await navigation.NavigationItems.Connect().ToCollection().FirstAsync(items => items.Count == 5).Timeout(SignInTests.Wait);
        Assert.Equal(["800 Support", "t_AllCallsMode/Text", "t_OperatorMode/Text", "t_QueueCalls/Text", "t_Team/Text"], views.Select(v => v.Translation).Order());

    }

    /// <summary>The agents' view (QueueAgentService, App: a singleton): the queue's agent (the stand-in's status part makes the user it) with its queue, name and presence.</summary>
    [Fact]
    public async Task AgentsCarryTheirQueues()
    {
        using var pbx = new PbxStandIn(PresenceHarness.Team);
        using var app = await PresenceHarness.SignIn(pbx);
        using var settings = new SettingsService(new MemoryStorageProvider());
        var names = Substitute.For<INameFormatService>();
        names.IsFamilyNameFirstStream.Returns(Observable.Return(false));
        var chats = Substitute.For<IChatService>();
        chats.GetChatProvidersStream(default).ReturnsForAnyArgs(Observable.Return(ReadOnlyList<ChatProvider>.Empty));
        var service = new QueueAgentService(app.Registry, app.Manager, names, Substitute.For<IAvatarsRepository>(), app.Extensions,
            app.Scheduler, settings, chats, app.Asserts);

        var providers = await service.GetAllQueueAgentsStream().ToCollection().FirstAsync(items => items.Count == 1).Timeout(SignInTests.Wait);
        // The queue's agent: its queue, and its name and presence from the colleague of its number.
        var agent = await providers.Single().DataStream.FirstAsync(item => item.AgentQueueInfoList.Count == 1).Timeout(SignInTests.Wait);
        var colleague = await app.Extensions.GetExtensionByNumberStream(app.Profile, agent.Number).FirstAsync(ext => ext != null).Timeout(SignInTests.Wait);
        Assert.Equal(($"{colleague.FirstName} {colleague.LastName}", "Support", ExtensionStatusType.Available, false),
            (agent.Name, agent.Queues, agent.ExtStatusType, agent.HasProvider));
    }

    /// <summary>Quality monitoring (CallMonitoringService, App: ICallMonitoringService) on for some days, then off again.</summary>
    [Fact]
    public async Task QualityMonitoringOnForDaysShowsItsStatus()
    {
        using var pbx = new PbxStandIn(PresenceHarness.Team);
        using var app = await PresenceHarness.SignIn(pbx);
        var monitoring = (ICallMonitoringService)Activator.CreateInstance(typeof(ICallMonitoringService).Assembly.GetType("_talraNo.Data.Monitoring.CallMonitoringService")!,
            app.Registry, app.Manager, PresenceHarness.Keys)!;
        var status = monitoring.CreateMonitoringEnabledStream(app.Profile).Replay(1);
        using var connection = status.Connect();
        await status.FirstAsync(s => s == QualityMonitoringStatus.Disabled).Timeout(SignInTests.Wait);

        Assert.True((await monitoring.SetMonitoring(app.Profile, TimeSpan.FromDays(3)).Timeout(SignInTests.Wait)).IsSuccess());
        await status.FirstAsync(s => s == QualityMonitoringStatus.Enabled).Timeout(SignInTests.Wait);
        Assert.True((await monitoring.SetMonitoring(app.Profile, null).Timeout(SignInTests.Wait)).IsSuccess());
        await status.FirstAsync(s => s == QualityMonitoringStatus.Disabled).Timeout(SignInTests.Wait);
    }
}
