using System.Reactive.Concurrency;
using System.Reactive.Linq;
using _talraNo.Data.Util;
using _talraNo.Headsets.Yealink;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using NSubstitute;
using talraNo.Tests.AppStart;
using talraNo.Tests.Calls;
using Xunit;
using YealinkUsbSDK;

namespace talraNo.Tests.Headsets;

/// <summary>
/// YealinkManager as App's container makes it (the app's call manager and dialer) over stubs/yealink, signed in with
/// real calls on stubs/vce (CallsHarness): the headset's call keys reach the app's calls. Nothing of the app is
/// doubled beside CallsHarness's Windows parts.
/// </summary>
[Collection(nameof(CallJobsTests))]
public sealed class YealinkTests
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    private static IEnumerable<int> Lines() => Enumerable.Range(1, 50);

    private static Task Until(Func<bool> check) =>
        CallsHarness.Wait(Observable.Interval(TimeSpan.FromMilliseconds(20)).StartWith(0), _ => check());

    [Fact]
    public async Task HeadsetKeysWorkTheAppsCalls()
    {
        // One UI thread, as the dispatcher: the headset is told of a ringing call and the app records it in the same
        // step, before a key the headset sends back is handled. Left running: the app's timers may still post to it.
        var main = new EventLoopScheduler();
        using var h = await CallsHarness.Ready(s => AppContainerTests.Double<ISchedulerProvider>(s).Main.Returns(main));
        var headset = UsbBus.Plug("YL-0001", "Yealink stand-in");
        var manager = h.Get<YealinkManager>();
        manager.SetEnabled(true);
        var found = await manager.StateStream.FirstAsync(s => s.Devices.Any(d => d.Name == "Yealink stand-in")).Timeout(Wait);
        manager.SelectDevice(found.Devices.First(d => d.Name == "Yealink stand-in").Id);
        await manager.StateStream.FirstAsync(s => s.ActiveDevice != null).Timeout(Wait);

        CallsHarness.vce_stub_IncomingCall(h.Extension, "100", "Ann");
        var call = Assert.Single(await h.Calls(c => c.Count == 1));
        int line = 0;
        await Until(() => headset.StateOf(line = Lines().FirstOrDefault(id => headset.StateOf(id) != null)) == UsbHeadset.LineState.Incoming);
        headset.Act(line, CallAction.Accept);
        await CallsHarness.State(call, s => s.Status == CallStatus.Active);

        headset.Act(line, CallAction.Hold);
        await CallsHarness.State(call, s => s.Status == CallStatus.OnHold);
        headset.Act(line, CallAction.ReturnFromHold);
        await CallsHarness.State(call, s => s.Status == CallStatus.Active);

        headset.Act(line, CallAction.Mute);
        await Until(() => headset.IsMuted(line));
        await CallsHarness.State(call, s => s.IsMuted);
        headset.Act(line, CallAction.UnMute);
        await Until(() => !headset.IsMuted(line));
        await CallsHarness.State(call, s => !s.IsMuted);

        headset.Press(HidInputDef.KeyDtmf5Dn, line);
        headset.Act(line, CallAction.EnterDialing);
        await h.Logged("sent '5'");

        headset.Act(line, CallAction.End);
        Assert.Equal(CommandSource.Headset, await CallsHarness.Wait(call.DropSourceStream));
        await h.Calls(c => c.IsEmpty);

        CallsHarness.vce_stub_IncomingCall(h.Extension, "101", "Bo");
        var second = Assert.Single(await h.Calls(c => c.Count == 1));
        int line2 = 0;
        await Until(() => headset.StateOf(line2 = Lines().FirstOrDefault(id => id != line && headset.StateOf(id) == UsbHeadset.LineState.Incoming)) != null);
        headset.Act(line2, CallAction.Reject);
        Assert.Equal(CommandSource.Headset, await CallsHarness.Wait(second.DropSourceStream));
    }
}
