/*
 * Turns an on/off switch and a selected device id into a stream that describes at most one
 * Plantronics headset for device selection. Enabling creates a client through the factory and
 * follows its active headset. Only while the selected id is this headset's id does it build a call
 * handler, so that the headset joins calls. Each SwitchMap layer disposes the previous inner
 * subscription, so disabling, losing the headset or choosing another device tears down what lies
 * below. Failures at each layer are logged and replaced with no headset instead of ending the
 * stream.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using _talraNo.Data.Util;
using Serilog;
using _talraNo.Data;

namespace _talraNo.Headsets.Plantronics
{
    public record PlantronicsSet(
        IPlantronicsHeadset Device,
        IPlantronicsCallClient CallClient);

    /// <summary>
    /// Exposes the active Plantronics headset as a selectable device and attaches it to calls when it is selected.
    /// </summary>
    public sealed class PlantronicsManager : IVendorDevicesRepo, IDisposable
    {
        /// <summary>
        /// One fixed id stands for whatever headset is active, since at most one is ever listed.
        /// </summary>
        private const string PLANTRONICS_ID = nameof(PLANTRONICS_ID);
        /// <summary>
        /// Starts false, so no client is created until SetEnabled(true) is called.
        /// </summary>
        private readonly BehaviorSubject<bool> _enabledSubj = new BehaviorSubject<bool>(false);
        private readonly ReplaySubject<string> _desiredDeviceIdSubj = new ReplaySubject<string>(1); // We need first item ASAP

        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();
        private readonly ILogger _logger;
        public IObservable<DeviceRepoState> StateStream { get; }
        public IObservable<bool> IsEnabled => _enabledSubj;

        public Vendor Vendor { get; } = Vendor.Plantronics;

        public PlantronicsManager(
            ILoggerFactory loggerFactory,
            ISchedulerProvider schedulerProvider,
            IAsserts asserts,
            PlantronicsFactory factory)
        {
            _logger = loggerFactory.Get<PlantronicsManager>();
            // StartWith(false) lets the chains below emit before SelectDevice is ever called.
            // DistinctUntilChanged avoids rebuilding the call handler when the same answer
            // repeats.
            var isDesiredDevicePlantronicsStream = _desiredDeviceIdSubj
                .Select(id => id == PLANTRONICS_ID)
                .StartWith(false)
                .DistinctUntilChanged();

            // Enabled values are handled on the main scheduler, and repeated equal values are
            // dropped, so calling SetEnabled(true) twice keeps the existing client.
            var headsetSetsStream = _enabledSubj
                .ObserveOn(schedulerProvider.Main)
                .DistinctUntilChanged()
                .SwitchMap(isEnabled =>
                {
                    if (!isEnabled)
                    {
                        _logger.Debug("Plantronics disabled");
                        return Observable.Return<PlantronicsSet?>(null);
                    }

                    return factory
                        .CreateClientStream()
                        .SwitchMap(client => client.ActiveDeviceStream
                            .SwitchMap(device => isDesiredDevicePlantronicsStream
                                .SwitchMap(isPlantronicsDesired =>
                                {
                                    if (device == null)
                                    {
                                        return Observable.Return<PlantronicsSet?>(null);
                                    }

                                    if (!isPlantronicsDesired)
                                    {
                                        return Observable.Return(new PlantronicsSet(device, client));
                                    }

                                    // Nothing is emitted for this device until the call handler
                                    // stream produces a value, and then the same set is emitted
                                    // once per value. If the handler fails, null is emitted
                                    // instead, so the headset drops out of the device list and not
                                    // just out of calls.
                                    return Observable.Return(new PlantronicsSet(device, client))
                                        .SwitchMap(plSet => factory
                                            .CreateCallHandlerStream(plSet)
                                            .Select(_ => plSet))
                                            .Do(_ => _logger.Debug("Plantronics is attached to calls"))
                                            .OnErrorReturnItem(null, error => _logger.Error(error, "Plantronics CallHandler failed")
                                        );
                                }
                            ))
                            .OnErrorReturnItem(null, error => _logger.Error(error, "Plantronics Client failed"))
                        )
                        .OnErrorReturnItem(null, error => _logger.Error(error, "Plantronics Hub failed"));
                });

            // For each set, pairs the selection flag with the raw desired id; the empty StartWith
            // lets CombineLatest emit before any selection. Example: enabled, headset present,
            // SelectDevice("x") gives Devices with the headset, ActiveDevice null and
            // DesiredDeviceId "x". Nothing here shares the chain, so each subscriber runs it
            // separately.
            StateStream = headsetSetsStream
                .SwitchMap(hub => isDesiredDevicePlantronicsStream
                    .CombineLatest(_desiredDeviceIdSubj.StartWith(string.Empty).DistinctUntilChanged(), 
                        (selected, desiredDeviceId) =>
                    (
                        Active: hub == null ? null : new Device(PLANTRONICS_ID, Vendor.Plantronics, hub.Device.Name, 0),
                        Selected: selected && hub != null ? new Device(PLANTRONICS_ID, Vendor.Plantronics, hub.Device.Name, 0) : null,
                        DesiredDeviceId: desiredDeviceId
                    )
                ))
                .Select(devices => new DeviceRepoState(
                    Devices: devices.Active == null ? ReadOnlyList<Device>.Create([]) : ReadOnlyList<Device>.Create(devices.Active),
                    ActiveDevice: devices.Selected,
                    DesiredDeviceId: devices.DesiredDeviceId,
                    IsChangeDeviceForced: true
                ))
                .ObserveOn(schedulerProvider.Main)
                .DistinctUntilChanged()
                .Do(plantronicsDevices =>
                {
                    // States arrive here after ObserveOn and DistinctUntilChanged, so only changed
                    // states are logged.
                    asserts.AssertMainThread();
                    _logger.Debug("Plantronics devices ActiveDevice={ADevice}, DevicesCount={Count}, DesiredDeviceId={Id}", plantronicsDevices.ActiveDevice?.Name ?? "null", plantronicsDevices.Devices.Count, plantronicsDevices.DesiredDeviceId);
                });
        }

        /// <summary>
        /// Any id is recorded and reported as DesiredDeviceId, but only PLANTRONICS_ID makes the
        /// headset selected and attached to calls.
        /// </summary>
        public void SelectDevice(string deviceId)
        {
            _desiredDeviceIdSubj.OnNext(deviceId);
        }

        public void SetEnabled(bool enabled)
        {
            _enabledSubj.OnNext(enabled);
        }

        public void Dispose()
        {
            _subscriptions.DisposeAll();
        }
    }
}
