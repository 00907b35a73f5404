using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using _talraNo.Data.Dialer;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Shell.BLF;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using _talraNo.UI;
using Microsoft.Extensions.DependencyInjection;
using NSubstitute;
using ReactiveUI;
using talraNo.Tests.AppStart;
using talraNo.Tests.Calls;
using talraNo.Tests.Network;
using Xunit;

namespace talraNo.Tests.Presence;

/// <summary>
/// Job 2, the BLF panel through BlfsVm as App's container makes it (its BLF, presence, parking, queue and forwarding
/// services, the dialer model, the call selector and the call manager), with the app signed in on the login page to
/// stubs/pbx with a team (whose MyInfo carries the keys), the EULA accepted and its calls on stubs/vce (CallsHarness).
/// Doubles: CallsHarness's (navigation, microphone, audio devices, the log it reads); the UI scheduler is one event loop.
/// </summary>
[Collection(nameof(CallJobsTests))]
public class BlfPanelTests
{
    [Fact]
    public async Task KeysShowTheirStatesAndAct()
    {
        // One UI thread, as the dispatcher, from the app's start: the keys are read where they are bound (on BuildFromApp's double of ISchedulerProvider).
        using var main = new EventLoopScheduler();
        void OnMain(IServiceCollection s) => AppContainerTests.Double<ISchedulerProvider>(s).Main.Returns(main);
        using var h = await CallsHarness.Ready(OnMain, PresenceHarness.Team);
        var (profile, navigation) = (h.Profile.Guid, h.Navigation);
        var vm = h.Get<BlfsVm>();
        using var active = vm.Activator.Activate();
        vm.SetPageSize(12);
        Task<BlfItem[]> Keys(Func<BlfItem[], bool> until) => Observable.Interval(TimeSpan.FromMilliseconds(50), main)
            .Select(_ => vm.Items?.ToArray() ?? []).FirstAsync(until).Timeout(SignInTests.Wait).ToTask();
        // A call the app placed on the engine with this number and name.
        Task<bool> Called(string number, string name) => CallsHarness.Wait(h.Get<ICore>().GetCallsStream()
            .Select(calls => calls.Any(call => call.InitData.Number == number && call.InitData.Name == name)), placed => placed);

        // Colleagues (free, busy, ringing: their initials, the default view), the empty shared parking, the Do-not-disturb key, the queue logout key.
        BlfColor[] colors = [BlfColor.Green, BlfColor.Yellow, BlfColor.BlinkingRed, BlfColor.Green, BlfColor.Red, BlfColor.BlinkingInactive];
        var keys = await Keys(items => items.Select(item => item.Color).SequenceEqual(colors) && items[2].ExtStatus != null && items.All(item => item.Title != ""));
        Assert.Equal(["AB", "BC", "EF", "SP1"], keys.Take(4).Select(item => item.Text));
        var press = (ReactiveCommand<BlfItem, Unit>)vm.ActivateBlfCommand;

        // A free colleague's key calls her.
        await press.Execute(keys[0]).DefaultIfEmpty().Timeout(SignInTests.Wait);
        await Called("1001", keys[0].Title);
        navigation.ClearReceivedCalls();
        await press.Execute(keys[2]).DefaultIfEmpty().Timeout(SignInTests.Wait); // the PBX takes the pick-up, then the dialer opens
        navigation.Received(1).NavigateTo("_talraNo.Data.Dialer.UI.DialerPage", null, false);
        // The empty parking: the selected call (the one to 1001, once the PBX lets it be transferred) goes there.
        var selected = await CallsHarness.Wait(h.Get<ICallSelector>().SelectedCallStream, call => call != null);
        await CallsHarness.Wait(selected.GetCallCapabilities(), c => c.CanTransfer);
        await press.Execute(keys[3]).DefaultIfEmpty().Timeout(SignInTests.Wait);
        await h.Logged("(1001): transfer to SP1");

        await h.Get<ILocalConnectionService>().Park(profile, 21).Timeout(SignInTests.Wait); // Ben's call parked (the manager panel's park)
        keys = await Keys(items => items[3].Color == BlfColor.Yellow);
        await press.Execute(keys[3]).DefaultIfEmpty().Timeout(SignInTests.Wait); // a parked call: the parking is called
        await Called("SP1", "Lobby");

        await press.Execute(keys[4]).DefaultIfEmpty().Timeout(SignInTests.Wait);
        await h.Get<IFwProfilesService>().GetFwProfilesStream(profile).FirstAsync(list => list.Any(p => p.IsSelected && p.Type == FwProfileType.Dnd)).Timeout(SignInTests.Wait);
        await press.Execute(keys[5]).DefaultIfEmpty().Timeout(SignInTests.Wait);
        await h.Get<IMyPhoneManager>().ConnectedSessionOrNullStream(profile).Where(session => session != null)
            .SelectMany(session => session.State.MyInfoStream).FirstAsync(info => info.ShouldSerializeQueueStatus() && !info.QueueStatus).Timeout(SignInTests.Wait);
    }
}
