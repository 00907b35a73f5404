/*
 * Wraps one active COM headset device. It reads the serial number and product name once, exposes
 * button presses and mute state as observables over the device's COM events, and sets mute through
 * the device listener. CreatePlantronicsHeadsetStream builds an instance on subscription and
 * returns it as the subscription's disposable, so unsubscribing releases the device and listener
 * COM objects. A failure to get or wrap the device is reported as a null headset, not as an error.
 */
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using Interop.Plantronics;
using Serilog;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.InteropServices;

namespace _talraNo.Headsets.Plantronics
{
    public sealed class PlantronicsHeadset : IPlantronicsHeadset, IDisposable
    {
        private readonly InstanceCounter<PlantronicsHeadset> _instanceCounter = new InstanceCounter<PlantronicsHeadset>();
        private readonly COMDevice _device;
        private readonly COMDeviceListener _deviceListener;
        private readonly ILogger _logger;

        private PlantronicsHeadset(COMDevice device, ILoggerFactory loggerFactory, IAsserts asserts)
        {
            _logger = loggerFactory.Get<PlantronicsHeadset>();
            _device = device;
            // Read from COM once here. Later reads of Id or Name return these stored values.
            Id = _device.SerialNumber;
            Name = _device.ProductName;
            _deviceListener = device.DeviceListener;
            _ = _deviceListener;

            var deviceComEvents = _device;
            // Not published, so each subscriber attaches its own onButtonPressed handler, and that
            // handler is removed when the subscriber unsubscribes.
            DeviceButtonPressedStream = Observable.FromEvent<ICOMDeviceEvents_onButtonPressedEventHandler, COMDeviceEventArgs>(
                                            argsAction => argsAction.Invoke,
                                            x =>
                                            {
                                                asserts.AssertMainThread();
                                                deviceComEvents.onButtonPressed += x;
                                            },
                                            x =>
                                            {
                                                PlantronicsExtensions.TryRemoveComHandler(() => deviceComEvents.onButtonPressed -= x,
                                                                e => _logger.Error(e, "Remove handler on onButtonPressed failed"),
                                                                asserts.AssertMainThread);
                                            })
                                            .Select(x => x.ButtonPressed);


            // Defer makes StartWith read the listener's mute flag at each subscription instead of
            // at construction. A subscriber therefore gets the current state first and then each
            // change, and a late subscriber does not start from a stale value.
            DeviceMuteStateStream = Observable.Defer(() => Observable.FromEvent<ICOMDeviceEvents_onMuteStateChangedEventHandler, COMDeviceEventArgs>(
                                            argsAction => argsAction.Invoke,
                                            x =>
                                            {
                                                asserts.AssertMainThread();
                                                deviceComEvents.onMuteStateChanged += x;
                                            },
                                            x =>
                                            {
                                                PlantronicsExtensions.TryRemoveComHandler(() => deviceComEvents.onMuteStateChanged -= x,
                                                                e => _logger.Error(e, "Remove handler on onMuteStateChanged failed"),
                                                                asserts.AssertMainThread);
                                            })
                                            .Select(x => x.mute)
                                            .StartWith(_deviceListener.mute));
        }


        public IObservable<DeviceHeadsetButton> DeviceButtonPressedStream { get; }

        public IObservable<bool> DeviceMuteStateStream { get; }

        public string Id { get; }
        public string Name { get; }


        public static IObservable<IPlantronicsHeadset> CreatePlantronicsHeadsetStream(Func<COMDevice> getActiveDevice, ILoggerFactory loggerFactory, IAsserts asserts)
        {
            return Observable.Create<IPlantronicsHeadset>(subscriber =>
            {
                PlantronicsHeadset? headset = null;
                try
                {
                    // The active device is fetched at subscription time. Any exception here is
                    // swallowed: null is emitted and nothing is left to dispose.
                    headset = new(device: getActiveDevice(), loggerFactory, asserts);
                    subscriber.OnNext(headset);
                }
                catch
                {
                    subscriber.OnNext(null);
                    return Disposable.Empty;
                }

                // The headset is the returned disposable, so ending the subscription releases its
                // COM objects.
                return headset ?? Disposable.Empty;
            });
        }


        public void DoMuteCall(bool mute)
        {
            _logger.Debug("Mute device, State={MuteState}", mute);
            // Writes the flag on the same listener whose mute value seeds DeviceMuteStateStream.
            _deviceListener.mute = mute;
        }

        public void Dispose()
        {
            try
            {

                // Release failures are logged, not thrown, and the instance counter is still
                // disposed in finally.
                Marshal.ReleaseComObject(_device);
                Marshal.ReleaseComObject(_deviceListener);

            }
            catch (Exception e)
            {
                _logger.Error(e, "Plantronics Headset Dispose failed");
            }
            finally
            {
                _instanceCounter.Dispose();
            }
        }
    }
}
