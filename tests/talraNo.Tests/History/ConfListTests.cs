using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Windows.Input;
using _talraNo.Data.Conferences;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using DynamicData.Binding;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 6 (conference list; view; delete) through ConfListVm and ConferenceServiceImpl (as App.xaml.cs
/// registers them) over a signed-in session: the PBX stand-in runs conference 4321 (stubs/pbx/Conferences.cs).
/// </summary>
public sealed class ConfListTests : IDisposable
{
    private readonly PbxStandIn _pbx = new();
    private PresenceHarness _app;

    [Fact]
    public async Task ListShowsTheRunningConference_OpenViewsIt_DeleteEndsItAfterConfirmation()
    {
        _app = await PresenceHarness.SignIn(_pbx);
        var schedulers = Substitute.For<ISchedulerProvider>();
        schedulers.Main.Returns(System.Reactive.Concurrency.Scheduler.Default);
        var conferences = (IConferenceService)Activator.CreateInstance(
            typeof(IConferenceService).Assembly.GetType("_talraNo.Data.Conferences.ConferenceServiceImpl")!,
            _app.Manager, PresenceHarness.Keys, null, null, null, new ActiveConferenceServiceImpl(_app.Manager), null, schedulers);
        var navigation = Substitute.For<INavigationService>();
        var vm = new ConfListVm(conferences, _app.Registry, navigation, schedulers, _app.Log, _app.Asserts);
        using var active = vm.Activator.Activate();
        async Task<Conference[]> Items(Func<Conference[], bool> until)
        {
            // The list is bound on the main scheduler (here the thread pool): read it until it fits.
            for (var end = DateTime.UtcNow + SignInTests.Wait; DateTime.UtcNow < end; await Task.Delay(20))
                if (vm.Items.ToArray() is var items && until(items)) return items;
            throw new TimeoutException();
        }

        var conf = (await Items(items => items.Length == 1))[0];
        Assert.Equal(("Team", "4321", true), (conf.Name, conf.Pin.Value, conf.IsActive));

        vm.Open.Execute(conf);
        navigation.Received().NavigateTo("_talraNo.Data.Conferences.UI.ConferencePage",
            new ConferencePageArgs(conf.ProfileGuid, conf.Id, conf.ScheduleId, conf.Pin));

        var asked = 0;
        vm.DeleteConfirmation.RegisterHandler(ctx => ctx.SetOutput(new InteractionResult(++asked > 1)));
        var delete = (ReactiveCommand<Conference, Unit>)vm.Delete;
        await delete.Execute(conf).DefaultIfEmpty().Timeout(SignInTests.Wait);
        Assert.Single(vm.Items);
        await delete.Execute(conf).DefaultIfEmpty().Timeout(SignInTests.Wait);
        await Items(items => items.Length == 0);
    }

    public void Dispose()
    {
        _app?.Dispose();
        _pbx.Dispose();
    }
}
