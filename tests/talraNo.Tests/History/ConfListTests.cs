using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Conferences;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.AppStart;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.History;

/// <summary>
/// Job 6 (conference list; view; delete) through ConfListVm as App's container makes it (AppContainerTests.BuildFromApp,
/// over ConferenceServiceImpl and a session signed in to the PBX stand-in, which runs conference 4321:
/// stubs/pbx/Conferences.cs). Double: navigation (its frame is WinUI), which the test reads.
/// </summary>
public sealed class ConfListTests
{
    [Fact]
    public async Task ListShowsTheRunningConference_OpenViewsIt_DeleteEndsItAfterConfirmation()
    {
        using var pbx = new PbxStandIn();
        using var app = await PresenceHarness.SignIn(pbx);
        var navigation = Substitute.For<INavigationService>();
        using var provider = AppContainerTests.BuildFromApp(s => s.AddSingleton(app.Manager).AddSingleton<IProfileRegistry>(app.Registry).AddSingleton(navigation));
        var vm = provider.GetRequiredService<ConfListVm>();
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
