using System;
using System.Collections.Immutable;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Controls.Selectors;
using _talraNo.Data.Util;
using Microsoft;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Settings.UI;

public sealed class AudioOptionsSettingsVm : SettingsBaseVm
{
    [Reactive]
    public bool EchoCancellationEnabled { get; set; }

    public StaticSelectorVm<RingerVolumeItem> RingerVolumeSelector { get; }

    public StaticSelectorVm<MicrophoneGainItem> MicrophoneGainSelector { get; }

    public RingerSelectorVm RingerSelector { get; }

    public MicrophoneSelectorVm MicrophoneSelector { get; }

    public SpeakerSelectorVm SpeakerSelector { get; }

    public HeadsetSelectorVm HeadsetSelector { get; }

    public AudioOptionsSettingsVm(
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IAsserts asserts,
        ISettingsService settingsService,
        RingerSelectorVm ringerSelector,
        MicrophoneSelectorVm microphoneSelector,
        SpeakerSelectorVm speakerSelector,
        HeadsetSelectorVm headsetSelector) : base(schedulerProvider, loggerFactory, asserts, settingsService)
    {
        RingerVolumeSelector = new StaticSelectorVm<RingerVolumeItem>(RingerVolumeHelper.GetRingerVolumeItems());
        MicrophoneGainSelector = new StaticSelectorVm<MicrophoneGainItem>(MicrophoneGainHelper.GetMicrophoneGainItems());

        RingerSelector = ringerSelector;
        MicrophoneSelector = microphoneSelector;
        SpeakerSelector = speakerSelector;
        HeadsetSelector = headsetSelector;

        // Everything subscribed here lives only while the view is active. The four device
        // selectors are added to the same set, so they are disposed with it on deactivation.
        this.WhenActivated(subscriptions =>
        {
            subscriptions.AddAll(
                RingerSelector,
                MicrophoneSelector,
                SpeakerSelector,
                HeadsetSelector);

            // Handle receives the subscription set, so the echo cancellation link ends with the
            // activation.
            settingsService.Handle(this, subscriptions, SettingsRegistry.EchoCancellation, vm => vm.EchoCancellationEnabled);

            // Take(1) reads the stored value once, so later stored changes never overwrite the
            // user's current pick. Constructing the item throws if the stored value is not a
            // supported step.
            settingsService.Get(SettingsRegistry.RingerVolume)
                .Take(1)
                .Select(percentageVolume => new RingerVolumeItem(percentageVolume))
                .BindTo(this, x => x.RingerVolumeSelector.SelectedItem)
                .DisposeWith(subscriptions);

            // SwitchMap drops a pending save when a newer selection arrives, so only the latest
            // choice is kept. The stored form is 0–1, so 50% saves 0.5.
            RingerVolumeSelector.GetSelectedItemStream()
                .SwitchMap(vol => settingsService.Save(SettingsRegistry.RingerVolume, vol.NormalizedPercentage))
                .Subscribe()
                .DisposeWith(subscriptions);

            // This is the same one-shot load as ringer volume, under the MicGian key.
            settingsService.Get(SettingsRegistry.MicGian)
                .Take(1)
                .Select(percentageVolume => new MicrophoneGainItem(percentageVolume))
                .BindTo(this, x => x.MicrophoneGainSelector.SelectedItem)
                .DisposeWith(subscriptions);

            MicrophoneGainSelector.GetSelectedItemStream()
                .SwitchMap(gain => settingsService.Save(SettingsRegistry.MicGian, gain.NormalizedPercentage))
                .Subscribe()
                .DisposeWith(subscriptions);
        });
    }
}
