/*
 * Shows a speaker (playback device) selector that stays in step with the call manager's media
 * devices. The constructor feeds two streams into the dynamic selector: one for the device list
 * and one for availability, both read from MediaDevicesStream on the main scheduler. It then sends
 * the user's later selections back through SetPlaybackDevice. Every subscription goes into one
 * CompositeDisposable, which Dispose releases.
 */
using _talraNo.Attributes;
using _talraNo.Controls.Selectors;
using _talraNo.Data.Settings.Extensions;
using _talraNo.Data.Util;
using _talraNo.Platform;
using _talraNo.Telephony;
using ReactiveUI;
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace _talraNo.Data.Settings.UI
{
    public sealed class SpeakerSelectorVm : ReactiveObject, IDisposable
    {
        public DynamicSelectorVm<MediaDeviceSelectorItem> DynamicSelector { get; }

        private readonly CompositeDisposable _subscriptions = new();
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly ICallManager _callManager;

        public SpeakerSelectorVm(ISchedulerProvider schedulerProvider, ICallManager callManager, IAsserts asserts)
        {
            _schedulerProvider = schedulerProvider;
            _callManager = callManager;
            DynamicSelector = new(schedulerProvider, asserts);
            DynamicSelector.Activate(GetItemsStream(), GetAvailabilityStream(), MediaDeviceSelectorItem.Comparer).DisposeWith(_subscriptions);
            ReflectSelectedItemChanges();
        }

        public void Dispose() => _subscriptions.Dispose();

        /// <summary>
        /// Skip(1) drops the first distinct descriptor, so the selection already present at start
        /// is not written back to the call manager. Only later changes to a different device cause
        /// a SetPlaybackDevice call.
        /// </summary>
        private void ReflectSelectedItemChanges() =>
            DynamicSelector.GetSelectedItemStream(false)
                .Select(selectedItem => selectedItem.Descriptor)
                .DistinctUntilChanged()
                .Skip(1)
                .SwitchMap(_callManager.SetPlaybackDevice)
                .Subscribe()
                .DisposeWith(_subscriptions);

        /// <summary>
        /// The list is rebuilt only when PlaybackDevices changes. A change in
        /// SelectedPlaybackDevice alone does not produce a new list.
        /// </summary>
        private IObservable<IImmutableList<MediaDeviceSelectorItem>> GetItemsStream() =>
            _callManager.MediaDevicesStream
                .ObserveOn(_schedulerProvider.Main)
                .DistinctUntilChanged(devices => devices.PlaybackDevices)
                .Select(deviceItems =>
                    deviceItems.PlaybackDevices.Select(deviceItem => deviceItem.MapToSelectorItem(deviceItems.SelectedPlaybackDevice)).ToImmutableList()
                );

        /// <summary>
        /// This emits true when there is at least one playback device, and it emits for every
        /// device update.
        /// </summary>
        private IObservable<bool> GetAvailabilityStream() =>
            _callManager.MediaDevicesStream
                .ObserveOn(_schedulerProvider.Main)
                .Select(deviceItems =>
                    deviceItems.PlaybackDevices.Count != 0
                );
    }
}
