using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Dialer;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Queues;
using _talraNo.Data.Settings;
using _talraNo.Data.SharedParkings;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.BLF;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using _talraNo.UI;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.Network;
using talraNo.Tests.Pbx;
using Xunit;

namespace talraNo.Tests.Presence;

/// <summary>
/// Job 2, the BLF panel through BlfsVm (App: transient) over BlfServiceImpl and the presence services,
/// signed in to stubs/pbx, whose MyInfo carries the keys. Doubles: the dialer (IDialerModel), the selected
/// call and the call manager, whose pick-up goes to the PBX as its desk-phone route does
/// (LocalConnectionServiceImpl); the unused ActiveCallsHandler is not made.
/// </summary>
public class BlfPanelTests
{
    [Fact]
    public async Task KeysShowTheirStatesAndAct()
    {
        using var pbx = new PbxStandIn(PresenceHarness.Team);
        using var app = await PresenceHarness.SignIn(pbx);
        using var settings = new SettingsService(new MemoryStorageProvider());
        var schedulers = app.UiSchedulers;
        var lcs = new LocalConnectionServiceImpl(app.Manager, Substitute.For<INumberSanitizer>());
        var calls = Substitute.For<ICallManager>();
        calls.PickUp(default, default).ReturnsForAnyArgs(c => lcs.PickUp(c.ArgAt<string>(0), c.ArgAt<LocConnection>(1)));
        var selected = Substitute.For<ICall>();
        selected.GetCallStateStream().Returns(Observable.Return(new CallState(CallStatus.Active, false, false, false)));
        selected.GetCallCapabilities().Returns(Observable.Return(CallCapabilities.Empty with { CanTransfer = true }));
        var selector = Substitute.For<ICallSelector>();
        selector.SelectedCallStream.Returns(Observable.Return(selected));
        var sanitizer = Substitute.For<INumberSanitizer>();
        sanitizer.SanitizeNumber(default).ReturnsForAnyArgs(c => c.Arg<string>());
        var (dialer, navigation) = (Substitute.For<IDialerModel>(), Substitute.For<INavigationService>());
        var fwProfiles = app.FwProfiles;
        var vm = new BlfsVm(settings, app.Registry, new BlfServiceImpl(app.Manager, new BlfSerializerImpl(), app.Extensions, schedulers), schedulers,
            PresenceHarness.Keys, fwProfiles, app.Log, dialer, new QueueSettingsService(app.Manager), new SharedParkingServiceImpl(app.Manager),
            app.Extensions, app.Manager, selector, sanitizer, navigation, Substitute.For<IWebclientLinkRunner>(), calls, null,
            new ColorSchemeProvider(app.Registry, app.Manager));
        using var active = vm.Activator.Activate();
        vm.SetPageSize(12);
        Task<BlfItem[]> Keys(Func<BlfItem[], bool> until) => Observable.Interval(TimeSpan.FromMilliseconds(50))
            .Select(_ => vm.Items?.ToArray() ?? []).FirstAsync(until).Timeout(SignInTests.Wait).ToTask();

        // Colleagues (free, busy, ringing: their initials, the default view), the empty shared parking, the Do-not-disturb key, the queue logout key.
        BlfColor[] colors = [BlfColor.Green, BlfColor.Yellow, BlfColor.BlinkingRed, BlfColor.Green, BlfColor.Red, BlfColor.BlinkingInactive];
        var keys = await Keys(items => items.Select(item => item.Color).SequenceEqual(colors) && items[2].ExtStatus != null && items.All(item => item.Title != ""));
        Assert.Equal(["AB", "BC", "EF", "SP1"], keys.Take(4).Select(item => item.Text));
        var press = (ReactiveCommand<BlfItem, Unit>)vm.ActivateBlfCommand;

        await press.Execute(keys[0]).DefaultIfEmpty().Timeout(SignInTests.Wait);
        dialer.Received(1).MakeBlfCall("1001", keys[0].Title);
        await press.Execute(keys[2]).DefaultIfEmpty().Timeout(SignInTests.Wait); // the PBX takes the pick-up, then the dialer opens
        navigation.ReceivedWithAnyArgs(1).NavigateTo(default);
        await press.Execute(keys[3]).DefaultIfEmpty().Timeout(SignInTests.Wait); // the empty parking: the selected call goes there
        selected.Received(1).Transfer("SP1");

        await lcs.Park(app.Profile, 21).Timeout(SignInTests.Wait); // Ben's call parked (the manager panel's park)
        keys = await Keys(items => items[3].Color == BlfColor.Yellow);
        await press.Execute(keys[3]).DefaultIfEmpty().Timeout(SignInTests.Wait); // a parked call: the parking is called
        dialer.Received(1).MakeCall("SP1", "Lobby");

        await press.Execute(keys[4]).DefaultIfEmpty().Timeout(SignInTests.Wait);
        await fwProfiles.GetFwProfilesStream(app.Profile).FirstAsync(list => list.Any(p => p.IsSelected && p.Type == FwProfileType.Dnd)).Timeout(SignInTests.Wait);
        await press.Execute(keys[5]).DefaultIfEmpty().Timeout(SignInTests.Wait);
        await app.Session.State.MyInfoStream.FirstAsync(info => info.ShouldSerializeQueueStatus() && !info.QueueStatus).Timeout(SignInTests.Wait);
    }
}
