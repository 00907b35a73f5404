/*
 * Declares a single stream of AudioDeviceState values for audio device selection.
 */
using Windows.Devices.Enumeration;
using _talraNo.Data.Util.Rx;
using _talraNo.Data.Util.Wrappers;

namespace _talraNo.Data.Settings;

public interface IAudioDeviceSelector
{
    IObservable<AudioDeviceState> AudioDevicesStream { get; }

}
