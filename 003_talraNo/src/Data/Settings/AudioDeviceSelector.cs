/*
 * Turns the available device list, the system default-device config and the saved device id
 * setting into one stream of AudioDeviceState values. Each state holds a list that starts with a
 * Default and a Communication playback entry, followed by every available device, plus the chosen
 * entry. A new state is computed whenever any of the three sources emits, and the last state is
 * replayed to new subscribers.
 */
using _BRIVOLIA.Client.Util.Settings;
using System;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using System.Reactive.Linq;

namespace _talraNo.Data.Settings
{
    /// <summary>
    /// Mediator between available audio devices and settings (from settings page) of currently chosen one.
    /// </summary>
    public interface IAudioDeviceSelector
    {
        /// <summary>
        /// Stream of changes in available and chosen audio devices.
        /// </summary>
        IObservable<AudioDeviceState> AudioDevicesStream { get; }
    }
    
    /// <inheritdoc cref="IAudioDeviceSelector"/>
    public class AudioDeviceSelectorImpl : IAudioDeviceSelector
    {
        public IObservable<AudioDeviceState> AudioDevicesStream { get; }

        public AudioDeviceSelectorImpl(
            IAudioDeviceSource audioDeviceSource,
            ISettingsService settingsService,
            ISchedulerProvider schedulerProvider)
        {
            // The saved id is moved to the single scheduler and repeated equal values are dropped,
            // so writing the same setting again does not rebuild the list.
            var savedAudioDeviceId = settingsService
                .Get(SettingsRegistry.AudioDeviceId)
                .ObserveOn(schedulerProvider.Single)
                .DistinctUntilChanged();
            // CombineLatest emits only after all three sources have produced a value; after that,
            // any one of them emitting recomputes the state from the latest values of all three.
            AudioDevicesStream = audioDeviceSource.AudioDevicesStream
                .CombineLatest(audioDeviceSource.AudioDevicesConfig, savedAudioDeviceId,
                    (d, s, t) => (d, s, t))
                .Select(x =>
                {
                    var (available, defaults, savedId) = x;
                    var devices = new List<MediaDevice>();
                    
                    // The Default entry is labelled with the name of the available device whose Id
                    // equals the configured default GUID, or with an empty name when no such
                    // device is present.
                    var name = available
                            .FirstOrDefault(a => a.Id == defaults.DefaultPlaybackDevGuid)
                            ?.Name
                        ?? string.Empty;
                    var defaultDevice = audioDeviceSource
                        .CreateDefaultDevice(
                            MediaDeviceType.Default,
                            MediaDeviceDirection.Playback, 
                            MediaDeviceType.Default.ToString(), 
                            name);
                    devices.Add(defaultDevice);

                    var name2 = available
                            .FirstOrDefault(a => a.Id == defaults.CommunicationPlaybackDevGuid)
                            ?.Name
                        ?? string.Empty;
                    devices.Add(audioDeviceSource.CreateDefaultDevice(
                        MediaDeviceType.Communication,
                        MediaDeviceDirection.Playback,
                        MediaDeviceType.Communication.ToString(),
                        name2));

                    devices.AddRange(available.Select(device 
                        => new MediaDevice(
                            device.Id, 
                            device.Name, 
                            MediaDeviceDirection.Playback, 
                            MediaDeviceType.Normal)));

                    // If no entry's Guid matches the saved id, for instance when the saved device
                    // is not in the available list, the Default entry is selected.
                    return new AudioDeviceState(devices.ToReadOnlyList(), 
                        devices.FirstOrDefault(l => l.Guid == savedId) ?? defaultDevice);
                })
                .DistinctUntilChanged()
                .Replay(1).RefCount();
        }
    }
}
