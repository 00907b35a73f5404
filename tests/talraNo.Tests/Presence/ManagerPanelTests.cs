using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Monitoring;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Panel;
using _talraNo.Data.Panel.UI.Extensions;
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

    /// <summary>The panel's queue statistics (QueueStatisticManagerImpl, App: IQueueStatisticManager) for the view chosen: the PBX's counters, averaged.</summary>
    [Fact]
    public async Task QueueStatisticsOfTheChosenView()
    {
        using var app = await PresenceHarness.Start(PresenceHarness.Team);
        var navigation = Substitute.For<IPanelNavigationManager>();
        navigation.SelectedNavigationItemStream.Returns(Observable.Return(new PanelNavigationItem(PanelNavigationDestination.AllQueue, "queues")));
        var statistics = new QueueStatisticManagerImpl(navigation, app.UiSchedulers, app.Registry, app.Manager);

        var all = await statistics.QueueStatisticStream.FirstAsync(item => item != null).Timeout(SignInTests.Wait);
        Assert.Equal(new QueueStatisticItem(TimeSpan.FromSeconds(50), 3, TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(200), 1, 1), all);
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

    /// <summary>
    /// The rest of the actions on the colleagues' calls through ActiveCallActionsVm (desk-phone route as in
    /// PresenceTests): listen, whisper, record, quality report on Ben's call; it dragged onto the agent Anna (the
    /// drop as AllParticipantsPageVM's DropDataCommand hands it on) rings there and is dropped; Eva's ringing call
    /// diverted to the number picked in the panel's dialog.
    /// </summary>
    [Fact]
    public async Task ListenWhisperRecordReportDragDivertAndDrop()
    {
        using var pbx = new PbxStandIn(PresenceHarness.Team);
        using var app = await PresenceHarness.SignIn(pbx);
        var names = Substitute.For<INameFormatService>();
        names.IsFamilyNameFirstStream.Returns(Observable.Return(false));
        var calls = Substitute.For<_talraNo.Telephony.ICallManager>();
        calls.AllCallInfoStream.Returns(Observable.Return(ReadOnlyList<_talraNo.Telephony.AllCallInfo>.Empty));
        using var handler = new ExtensionsActiveCallsHandler(app.Registry, app.Manager, PresenceHarness.Keys, app.Scheduler,
            new LcResolveService(names, PresenceHarness.Keys, app.Manager), app.Asserts, app.Log, calls);
        var sanitizer = Substitute.For<_talraNo.Data.Dialer.INumberSanitizer>();
        sanitizer.ReplacePlus(default).ReturnsForAnyArgs(c => Observable.Return(c.Arg<string>()));
        var lcs = new _talraNo.Telephony.LocalConnectionServiceImpl(app.Manager, sanitizer);
        calls.BargeIn(default, default, default).ReturnsForAnyArgs(c => lcs.BargeIn(c.ArgAt<string>(0), c.ArgAt<_talraNo.Telephony.LocConnection>(1).Id, c.ArgAt<_talraNo.Telephony.BargeInMode>(2)));
        var navigation = Substitute.For<_talraNo.Data.Shell.INavigationService>();
        var vm = new _talraNo.Data.Panel.UI.ActiveCallActionsVm(app.UiSchedulers, app.Log, lcs, navigation, calls, Substitute.For<_talraNo.Data.Dialer.IDialerModel>());
        vm.SelectNumberInteraction.RegisterHandler(ctx => ctx.SetOutput(new InteractionResult<SelectedNumber>(true, new SelectedNumber("1003", false))));
        Task<ActiveCallActions> Actions(int callId, Func<ActiveCallActions, bool> until) => Observable.Interval(TimeSpan.FromMilliseconds(100))
            .SelectMany(_ => handler.GetActiveCallActions(app.Profile, new ACallId(callId, null)).Take(1))
            .FirstAsync(actions => actions != null && until(actions)).Timeout(SignInTests.Wait).ToTask();
        Task Run(System.Windows.Input.ICommand command, ActiveCallAction action) =>
            ((ReactiveUI.ReactiveCommand<ActiveCallAction, System.Reactive.Unit>)command).Execute(action).DefaultIfEmpty().Timeout(SignInTests.Wait).ToTask();
        Task Status(string number, ExtensionStatusType type) =>
            app.Extensions.GetExtensionStatusStream(app.Profile, number).FirstAsync(status => status?.Type == type).Timeout(SignInTests.Wait).ToTask();

        var ben = await Actions(7, actions => actions.StartRecording != null);
        await Run(vm.Listen, ben.Listen);
        await Run(vm.Whisper, ben.Whisper.Single());
        navigation.ReceivedWithAnyArgs(2).NavigateTo(default); // the PBX took both: the dialer opens
        await Run(vm.StartRec, ben.StartRecording);
        await Actions(7, actions => actions.StopRecording != null);
        await Run(vm.MonitorQuality, ben.QualityReport);

        var onAnna = new DragAndDropAction(DragAndDropActions.BlindTransfer, ben.Transfer.First(action => action.Lc.IsIncoming == true));
        await onAnna.HandleActiveCallDropAction("1001", app.Log.Get<ManagerPanelTests>(), lcs, Substitute.For<_talraNo.Data.Dialer.IDialerModel>());
        await Status("1001", ExtensionStatusType.Ringing);
        await Run(vm.Drop, (await Actions(7, actions => actions.Drop?.Lc.Owner.Dn == "1001")).Drop);
        await Status("1001", ExtensionStatusType.Available);

        await Run(vm.Divert, (await Actions(8, actions => actions.Divert != null)).Divert);
        await Status("1003", ExtensionStatusType.Ringing);
        await Status("1005", ExtensionStatusType.Available);
    }
}
