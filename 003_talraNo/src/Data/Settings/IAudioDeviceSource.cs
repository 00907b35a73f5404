/*
 * Audio device state as streams: the selected ringer and ringer state, audio config, default
 * devices, and list-update signals. Save methods cover capture, playback and ringer devices.
 */
using System.Reactive;
using _talraNo.Data.Util;
using _talraNo.Platform;
using _talraNo.Telephony;
using Windows.Devices.Enumeration;

namespace _talraNo.Data.Settings;

public interface IAudioDeviceSource
{
    IObservable<DeviceInformation> SelectedRingerAudioDevice { get; }

    IObservable<RingerDeviceState> RingerDevicesStream { get; }

    IObservable<AudioConfig> AudioDevicesConfigStream { get; }

    IObservable<ReadOnlyList<MediaDevice>> DefaultDevicesStream { get; }

    IObservable<Unit> DevicesListUpdatedStream { get; }

    /// <summary>
    /// Each Save method takes a descriptor and returns a Unit observable.
    /// </summary>
    IObservable<Unit> SaveCaptureDevice(MediaDeviceDescriptor device);

    IObservable<Unit> SavePlaybackDevice(MediaDeviceDescriptor device);

    IObservable<Unit> SaveRingerDevice(MediaDeviceDescriptor device);
}
