using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Conferences;
using _talraNo.Data.Util;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.Calls;
using talraNo.Tests.Network;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 6 (conference list; view; delete) through ConfListVm as App's container makes it (over ConferenceServiceImpl),
/// signed in on the login page to the PBX stand-in (CallsHarness), which runs conference 4321: stubs/pbx/Conferences.cs.
/// Double: navigation (its frame is WinUI; CallsHarness's), which the test reads.
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class ConfListTests
{
    [Fact]
    public async Task ListShowsTheRunningConference_OpenViewsIt_DeleteEndsItAfterConfirmation()
    {
        using var app = await CallsHarness.Ready();
        var navigation = app.Navigation;
        var vm = app.Get<ConfListVm>();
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
}
