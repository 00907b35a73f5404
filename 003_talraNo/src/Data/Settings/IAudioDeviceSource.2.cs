/*
 * Declares audio device streams for the device list, the selected device, the audio config and
 * default media devices. It also declares a factory that builds a default MediaDevice from type,
 * direction, GUID and name.
 */
using _talraNo.Telephony;
using Windows.Devices.Enumeration;
using _talraNo.Data.Util;

namespace _talraNo.Data.Settings;

public interface IAudioDeviceSource
{
    IObservable<ReadOnlyList<DeviceInformation>> AudioDevicesStream { get; }
    IObservable<DeviceInformation> SelectedAudioDevice { get; }
    IObservable<AudioConfig> AudioDevicesConfig { get; }

    IObservable<ReadOnlyList<MediaDevice>> DefaultDevicesStream { get; }

    MediaDevice CreateDefaultDevice(MediaDeviceType type, MediaDeviceDirection dir,string guid, string name);
}
