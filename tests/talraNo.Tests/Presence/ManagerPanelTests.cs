using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Behaviors;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Monitoring;
using _talraNo.Data.Panel;
using _talraNo.Data.Panel.UI;
using _talraNo.Data.Queues;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using DynamicData;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.AppStart;
using talraNo.Tests.Calls;
using talraNo.Tests.Network;
using Xunit;

namespace talraNo.Tests.Presence;

/// <summary>
/// The manager panel through the services and view models App's container makes, signed in on the login page to
/// stubs/pbx with a team, its calls and call queue, the EULA accepted (CallsHarness). Doubles: CallsHarness's
/// (navigation, whose frame is WinUI, microphone, audio devices, log) and the page's number dialog (SelectNumberInteraction's
/// handler, as its code-behind registers it); the UI scheduler is one event loop where a page's list is read.
/// </summary>
[Collection(nameof(CallJobsTests))]
public class ManagerPanelTests
{
    private sealed record Panel(CallsHarness App, EventLoopScheduler Main) : IDisposable
    {
        public static async Task<Panel> Open()
        {
            // One UI thread, as the dispatcher, from the app's start (on BuildFromApp's double of ISchedulerProvider): the pages'
            // lists are read where they are bound. Left running: the app's timers may still post to it after the test.
            var main = new EventLoopScheduler();
            var app = await CallsHarness.Ready(s => AppContainerTests.Double<ISchedulerProvider>(s).Main.Returns(main),
                PresenceHarness.Team);
            return new Panel(app, main);
        }

        public INavigationService Navigation => App.Navigation;

        public string Profile => App.Profile.Guid;

        public T Get<T>() => App.Get<T>();

        /// <summary>A page's list read on the UI thread until it passes.</summary>
        public Task<T[]> Shown<T>(Func<IEnumerable<T>> list, Func<T[], bool> until) => Observable.Interval(TimeSpan.FromMilliseconds(50), Main)
            .Select(_ => list()?.ToArray() ?? []).FirstAsync(until).Timeout(SignInTests.Wait).ToTask();

        /// <summary>The view picked in the panel's view list (PanelFramePageVm, shown), once the manager has it.</summary>
        public async Task<IDisposable> Choose(PanelNavigationDestination destination)
        {
            var frame = Get<PanelFramePageVm>();
            var shown = frame.Activator.Activate();
            var view = (await Shown(() => frame.NavigationItems, items => items.Any(i => i.Destination == destination) && frame.SelectedNavigationItem != null))
                .Single(i => i.Destination == destination);
            frame.SelectedNavigationItem = view;
            await Get<IPanelNavigationManager>().SelectedNavigationItemStream.FirstAsync(item => item == view).Timeout(SignInTests.Wait);
            return shown;
        }

        public void Dispose() => App.Dispose();
    }

    /// <summary>IPanelNavigationManager (PanelNavigationManagerImpl) lists the views from the session: the built-in ones and the queue.</summary>
    [Fact]
    public async Task ViewsFillFromTheSession()
    {
        using var panel = await Panel.Open();
        var views = await panel.Get<IPanelNavigationManager>().NavigationItems.Connect().ToCollection().FirstAsync(items => items.Count == 5).Timeout(SignInTests.Wait);
        Assert.Equal(["800 Support", "t_AllCallsMode/Text", "t_OperatorMode/Text", "t_QueueCalls/Text", "t_Team/Text"], views.Select(v => v.Translation).Order());
    }

    /// <summary>The panel's queue statistics (IQueueStatisticManager) for the view chosen in the panel: the PBX's counters, averaged.</summary>
    [Fact]
    public async Task QueueStatisticsOfTheChosenView()
    {
        using var panel = await Panel.Open();
        using var chosen = await panel.Choose(PanelNavigationDestination.AllQueue);

        // The queue can come before its counters: the totals wait for the PBX's counters.
        var all = await panel.Get<IQueueStatisticManager>().QueueStatisticStream.FirstAsync(item => item?.TotalCallsServiced != null).Timeout(SignInTests.Wait);
        Assert.Equal(new QueueStatisticItem(TimeSpan.FromSeconds(50), 3, TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(200), 1, 1), all);
    }

    /// <summary>The agents' view (QueueAgentService, App: a singleton): the queue's agent (the stand-in's status part makes the user it) with its queue, name and presence.</summary>
    [Fact]
    public async Task AgentsCarryTheirQueues()
    {
        using var panel = await Panel.Open();
        var providers = await panel.Get<QueueAgentService>().GetAllQueueAgentsStream().ToCollection().FirstAsync(items => items.Count == 1).Timeout(SignInTests.Wait);
        // The queue's agent: its queue, and its name and presence from the colleague of its number.
        var agent = await providers.Single().DataStream.FirstAsync(item => item.AgentQueueInfoList.Count == 1).Timeout(SignInTests.Wait);
        var colleague = await panel.Get<IExtensionsService>().GetExtensionByNumberStream(panel.Profile, agent.Number).FirstAsync(ext => ext != null).Timeout(SignInTests.Wait);
        Assert.Equal(($"{colleague.FirstName} {colleague.LastName}", "Support", ExtensionStatusType.Available, false),
            (agent.Name, agent.Queues, agent.ExtStatusType, agent.HasProvider));
    }

    /// <summary>
    /// The all-calls-and-agents view's rows (QueueAgentService.GetExtensionsStream, kept shown): Anna's row, shown again after the
    /// user's logout put the user's queue in place of hers, shows no queue.
    /// </summary>
    [Fact]
    public async Task RowShownAgainAfterTheAgentsChangedShowsTheirQueuesNow()
    {
        using var panel = await Panel.Open();
        var rows = panel.Get<QueueAgentService>().GetExtensionsStream().ToCollection().Replay(1);
        using var shown = rows.Connect();
        var anna = (await rows.FirstAsync(items => items.Any(row => row.Number == "1001")).Timeout(SignInTests.Wait)).Single(row => row.Number == "1001");
        await anna.DataStream.FirstAsync(item => item.AgentQueueInfoList.Count == 1).Timeout(SignInTests.Wait);

        await panel.Get<IQueuesService>().SetLoginStatus(panel.Profile, QueueLoginStatus.LoggedOut).Timeout(SignInTests.Wait);
        await panel.Get<QueueAgentService>().GetAllQueueAgentsStream().ToCollection()
            .FirstAsync(agents => agents.Count == 1 && agents.All(agent => agent.Number != "1001")).Timeout(SignInTests.Wait);
        await Assert.ThrowsAsync<TimeoutException>(() => anna.DataStream.FirstAsync(item => item.AgentQueueInfoList.Count > 0).Timeout(TimeSpan.FromSeconds(3)).ToTask());
    }

    /// <summary>Quality monitoring (ICallMonitoringService) on for some days, then off again.</summary>
    [Fact]
    public async Task QualityMonitoringOnForDaysShowsItsStatus()
    {
        using var panel = await Panel.Open();
        var monitoring = panel.Get<ICallMonitoringService>();
        var status = monitoring.CreateMonitoringEnabledStream(panel.Profile).Replay(1);
        using var connection = status.Connect();
        await status.FirstAsync(s => s == QualityMonitoringStatus.Disabled).Timeout(SignInTests.Wait);

        Assert.True((await monitoring.SetMonitoring(panel.Profile, TimeSpan.FromDays(3)).Timeout(SignInTests.Wait)).IsSuccess());
        await status.FirstAsync(s => s == QualityMonitoringStatus.Enabled).Timeout(SignInTests.Wait);
        Assert.True((await monitoring.SetMonitoring(panel.Profile, null).Timeout(SignInTests.Wait)).IsSuccess());
        await status.FirstAsync(s => s == QualityMonitoringStatus.Disabled).Timeout(SignInTests.Wait);
    }

    /// <summary>A colleague's call dropped leaves the receptionist view's calls (ActiveCallsHandler): the PBX sends the team anew without it.</summary>
    [Fact]
    public async Task DroppedCallLeavesTheView()
    {
        using var panel = await Panel.Open();
        using var chosen = await panel.Choose(PanelNavigationDestination.Receptionist);
        var calls = panel.Get<ActiveCallsHandler>().ActiveCalls.Connect().ToCollection();
        var eva = (await calls.FirstAsync(acalls => acalls.Any(c => c.Id.CallId == 8)).Timeout(SignInTests.Wait)).Single(c => c.Id.CallId == 8);
        var handler = panel.Get<ExtensionsActiveCallsHandler>();
        var actions = await Observable.Interval(TimeSpan.FromMilliseconds(100)).SelectMany(_ => handler.GetActiveCallActions(panel.Profile, eva.Id).Take(1))
            .FirstAsync(a => a?.Drop != null).Timeout(SignInTests.Wait);
        await ((ReactiveCommand<ActiveCallAction, Unit>)panel.Get<ActiveCallActionsVm>().Drop).Execute(actions.Drop).DefaultIfEmpty().Timeout(SignInTests.Wait);
        await calls.FirstAsync(acalls => acalls.All(c => c.Id.CallId != 8)).Timeout(SignInTests.Wait);
    }

    /// <summary>
    /// The rest of the actions on the colleagues' calls through ActiveCallActionsVm (App's ICallManager sends a
    /// colleague's call's requests through LocalConnectionServiceImpl to the stand-in): listen, whisper, record,
    /// quality report on Ben's call; it dragged onto the agent Anna in the queue view (AllParticipantsPageVM's
    /// DropDataCommand) rings there and is dropped; Eva's ringing call diverted to the number picked in the panel's dialog.
    /// </summary>
    [Fact]
    public async Task ListenWhisperRecordReportDragDivertAndDrop()
    {
        using var panel = await Panel.Open();
        var (profile, navigation) = (panel.Profile, panel.Navigation);
        navigation.ClearReceivedCalls(); // the sign-in's own navigation
        var handler = panel.Get<ExtensionsActiveCallsHandler>();
        var vm = panel.Get<ActiveCallActionsVm>();
        using var dialog = vm.SelectNumberInteraction.RegisterHandler(ctx => ctx.SetOutput(new InteractionResult<SelectedNumber>(true, new SelectedNumber("1003", false))));
        Task<ActiveCallActions> Actions(int callId, Func<ActiveCallActions, bool> until) => Observable.Interval(TimeSpan.FromMilliseconds(100))
            .SelectMany(_ => handler.GetActiveCallActions(profile, new ACallId(callId, null)).Take(1))
            .FirstAsync(actions => actions != null && until(actions)).Timeout(SignInTests.Wait).ToTask();
        Task Run(System.Windows.Input.ICommand command, ActiveCallAction action) =>
            ((ReactiveCommand<ActiveCallAction, Unit>)command).Execute(action).DefaultIfEmpty().Timeout(SignInTests.Wait).ToTask();
        var extensions = panel.Get<IExtensionsService>();
        Task Status(string number, ExtensionStatusType type) =>
            extensions.GetExtensionStatusStream(profile, number).FirstAsync(status => status?.Type == type).Timeout(SignInTests.Wait).ToTask();

        var ben = await Actions(7, actions => actions.StartRecording != null);
        await Run(vm.Listen, ben.Listen);
        await Run(vm.Whisper, ben.Whisper.Single());
        navigation.ReceivedWithAnyArgs(2).NavigateTo(default); // the PBX took both: the dialer opens
        await Run(vm.StartRec, ben.StartRecording);
        await Actions(7, actions => actions.StopRecording != null);
        await Run(vm.MonitorQuality, ben.QualityReport);

        // The queue view's agents page, shown, lists Anna; Ben's call dropped on her row.
        using var chosen = await panel.Choose(PanelNavigationDestination.AllQueue);
        var agents = panel.Get<AllParticipantsPageVM>();
        using var shown = agents.Activator.Activate();
        var anna = (await panel.Shown(() => agents.Agents, rows => rows.Any(row => row.Number == "1001"))).Single(row => row.Number == "1001");
        var onAnna = new DragAndDropAction(DragAndDropActions.BlindTransfer, ben.Transfer.First(action => action.Lc.IsIncoming == true));
        await ((ReactiveCommand<DataGridConsumerBehaviorResult, Unit>)agents.DropDataCommand).Execute(new DataGridConsumerBehaviorResult(anna, onAnna))
            .DefaultIfEmpty().Timeout(SignInTests.Wait);
        await Status("1001", ExtensionStatusType.Ringing);
        await Run(vm.Drop, (await Actions(7, actions => actions.Drop?.Lc.Owner.Dn == "1001")).Drop);
        await Status("1001", ExtensionStatusType.Available);

        await Run(vm.Divert, (await Actions(8, actions => actions.Divert != null)).Divert);
        await Status("1003", ExtensionStatusType.Ringing);
        await Status("1005", ExtensionStatusType.Available);
    }
}
