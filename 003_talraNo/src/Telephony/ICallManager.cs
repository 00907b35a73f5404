/*
 * Top-level call registry. MakeCall yields an ICall, while PickUp and BargeIn act on an existing
 * LocConnection and return only a Unit completion. CallsStream, AllCallInfoStream and
 * IsReadyStream publish the current state. Playback and capture devices can be set either by
 * descriptor or by setting guid string. SelectCallStream emits null when no call is selected.
 */
using _talraNo.Data.Util;
using _talraNo.Platform;
using _talraNo.Telephony.Core;
using Serilog;
using System;
using System.Collections.Immutable;
using System.Reactive;

namespace _talraNo.Telephony
{
    public interface ICallManager
    {
        void Shutdown();

        IObservable<ICall> MakeCall(CallInitData initData);

        IObservable<Unit> PickUp(string profileGuid, LocConnection lc);

        IObservable<Unit> BargeIn(string profileGuid, LocConnection lc, BargeInMode bargeInMode);

        IObservable<ImmutableList<ICall>> CallsStream { get; }

        IObservable<ReadOnlyList<AllCallInfo>> AllCallInfoStream { get; }

        IObservable<bool> IsReadyStream { get; }

        IObservable<MediaDevicesState> MediaDevicesStream { get; }

        IObservable<Unit> SetPlaybackDevice(MediaDeviceDescriptor audioPlaybackDev);

        IObservable<Unit> SetCaptureDevice(MediaDeviceDescriptor audioCaptureDev);

        /// <summary>
        /// Devices are picked by setting guid string (MediaDevice.SettingGuid). The Unit stream only signals completion.
        /// </summary>
        IObservable<Unit> SetPlaybackDevice(string guid);

        /// <summary>
        /// Uses the same setting guid form as SetPlaybackDevice(string).
        /// </summary>
        IObservable<Unit> SetCaptureDevice(string guid);

        void ForceUpdateDevicesList();

        IObservable<ICall?> SelectCallStream { get; }
    }
}
