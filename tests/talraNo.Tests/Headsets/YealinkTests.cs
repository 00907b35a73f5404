using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using _talraNo.Data.Dialer;
using _talraNo.Headsets.Yealink;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using NSubstitute;
using Xunit;
using YealinkUsbSDK;
using static talraNo.Tests.Headsets.AppDoubles;

namespace talraNo.Tests.Headsets;

/// <summary>YealinkManager over stubs/yealink: the headset's call keys reach the app's call.</summary>
public sealed class YealinkTests
{
    [Fact]
    public async Task HeadsetKeysWorkTheAppsCalls()
    {
        var app = new AppDoubles();
        var dialer = Substitute.For<IDialerModel>();
        var headset = UsbBus.Plug("YL-0001", "Yealink stand-in");
        var manager = new YealinkManager(app.Logger, app.CallManager, dialer, app.Schedulers, app.Asserts);
        manager.SetEnabled(true);
        var found = await manager.StateStream.FirstAsync(s => s.Devices.Any(d => d.Name == "Yealink stand-in")).Timeout(Wait);
        manager.SelectDevice(found.Devices.First(d => d.Name == "Yealink stand-in").Id);
        await manager.StateStream.FirstAsync(s => s.ActiveDevice != null).Timeout(Wait);

        var (call, state) = app.AddCall("c1", CallStatus.Ringing);
        int line = 0;
        Eventually(() => Assert.Equal(UsbHeadset.LineState.Incoming, headset.StateOf(line = Lines().First(id => headset.StateOf(id) != null))));
        headset.Act(line, CallAction.Accept);
        Eventually(() => dialer.Received().AnswerCall("c1"));
        state.OnNext(state.Value with { Status = CallStatus.Active });

        headset.Act(line, CallAction.Hold);
        Eventually(() => call.Received().Hold());
        state.OnNext(state.Value with { Status = CallStatus.OnHold });
        headset.Act(line, CallAction.ReturnFromHold);
        Eventually(() => call.Received().Activate());
        state.OnNext(state.Value with { Status = CallStatus.Active });

        headset.Act(line, CallAction.Mute);
        Eventually(() => Assert.True(headset.IsMuted(line)));
        headset.Act(line, CallAction.UnMute);
        Eventually(() => Assert.False(headset.IsMuted(line)));

        headset.Press(HidInputDef.KeyDtmf5Dn, line);
        headset.Act(line, CallAction.EnterDialing);
        Eventually(() => call.Received().SendDtmf('5'));

        headset.Act(line, CallAction.End);
        Eventually(() => call.Received().Disconnect(CommandSource.Headset));

        var (second, _) = app.AddCall("c2", CallStatus.Ringing);
        int line2 = 0;
        Eventually(() => Assert.Equal(UsbHeadset.LineState.Incoming, headset.StateOf(line2 = Lines().First(id => id != line && headset.StateOf(id) == UsbHeadset.LineState.Incoming))));
        headset.Act(line2, CallAction.Reject);
        Eventually(() => second.Received().Disconnect(CommandSource.Headset));
    }

    private static readonly System.TimeSpan Wait = System.TimeSpan.FromSeconds(10);
    private static System.Collections.Generic.IEnumerable<int> Lines() => Enumerable.Range(1, 50);
}
