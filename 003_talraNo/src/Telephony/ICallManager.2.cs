using System.Collections.Immutable;
using System.Reactive;
using _talraNo.Data.Util;
using _talraNo.Telephony.Core;

namespace _talraNo.Telephony;

public interface ICallManager
{
    void Shutdown();
    /// <summary>
    /// Returns a stream, not a call. The ICall is obtained from what it emits.
    /// </summary>
    IObservable<ICall> MakeCall(CallInitData initData);

    IObservable<ImmutableList<ICall>> CallsStream { get; }
    IObservable<ReadOnlyList<AllCallInfo>> AllCallInfoStream { get; }
    IObservable<bool> IsReadyStream { get; }
    IObservable<MediaDevicesState> MediaDevicesStream { get; }
    /// <summary>
    /// Devices are picked by guid string. The Unit stream only signals completion.
    /// </summary>
    IObservable<Unit> SetPlaybackDevice(string guid);
    IObservable<Unit> SetCaptureDevice(string guid);
    void ForceUpdateDevicesList();
}
