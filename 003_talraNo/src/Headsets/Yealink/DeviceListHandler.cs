/*
 * Keeps a device list and a single connection in step with a device backend that subclasses
 * supply. Three kinds of event are merged into one stream: device-list updates (forwarded only
 * after initialization reports true), selection requests from Select, and an
 * initialization-completed signal. Each event is folded into an immutable State by an async
 * handler, which may disconnect or connect a device before it returns the next state.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using _talraNo.Data.Util;
using Serilog;
using Device = _talraNo.Headsets.Device;
using State = _talraNo.Headsets.Yealink.DeviceListHandler.State;

namespace _talraNo.Headsets.Yealink;

abstract class DeviceListHandler
{
    /// <summary>
    /// The desired and connected ids are kept apart, so the desired id survives while its device is
    /// missing. An empty string means none.
    /// </summary>
    public record State(
        ReadOnlyList<Device> Devices,
        string               ConnectedDevId,
        string               DesiredDevId,
        bool                 InitialSearchCompleted)
    {
        public static readonly DeviceListHandler.State Empty = new (
            ReadOnlyList<Device>.Empty,
            string.Empty,
            string.Empty,
            InitialSearchCompleted : true);

        public static readonly DeviceListHandler.State Initial = new (
            ReadOnlyList<Device>.Empty,
            string.Empty,
            string.Empty,
            InitialSearchCompleted : false);

        /// <summary>
        /// Resolved against the current Devices list, so this is null when the id is empty or the
        /// device has left the list.
        /// </summary>
        public Device? Connected => Devices.FirstOrDefault(dev => dev.Id == ConnectedDevId);
        public Device? Desired   => Devices.FirstOrDefault(dev => dev.Id == DesiredDevId);
    }

    /// <summary>
    /// The events that GetStateStream merges and folds into State.
    /// </summary>
    private interface IDevEvents
    {
        public sealed record DevicesUpdate(ReadOnlyList<Device> Devices) : IDevEvents;
        public sealed record SelectDevice(string DeviceId) : IDevEvents;
        public sealed record InitCompleted : IDevEvents
        {
            public static readonly InitCompleted Instance = new ();
        }
    }

    private          ILogger    _log;
    /// <summary>
    /// Carries the ids passed to Select into the event stream. Being a plain subject, it does not
    /// replay ids sent while nobody is subscribed.
    /// </summary>
    private readonly Subject<string> _selectSubj;

    /// <summary>
    /// Subclasses supply the backend: an initialization flag stream, a device-list stream and
    /// snapshot, and connect and disconnect.
    /// </summary>
    protected abstract IObservable<bool> GetInitializationCompletedStream();
    protected abstract IObservable<ReadOnlyList<Device>> GetDevicesStream();
    protected abstract ReadOnlyList<Device> GetDevices();
    protected abstract Task ConnectAsync(Device device);
    protected abstract Task DisconnectAsync();

    protected DeviceListHandler(ILogger _logger)
    {
        _log       = _logger;
        _selectSubj = new Subject<string>();
    }

    /// <summary>
    /// Example: with A connected, selecting B from the list disconnects A and connects B, setting
    /// both ids to B. Selecting C, which is not listed, disconnects and leaves desired C with
    /// connected empty, so ProcessDevsUpdatedAsync connects C once it appears.
    /// </summary>
    protected async Task<State> ProcessDeviceSelectedAsync(string desiredDeviceId, State state)
    {
        if (desiredDeviceId.IsEmpty())
        {
            if ( state.ConnectedDevId != null)
            {
                await DisconnectAsync();
            }

            return state with {ConnectedDevId = string.Empty, DesiredDevId = string.Empty};
        }

        var desiredDevice = state.Devices.FirstOrDefault(dev => dev.Id == desiredDeviceId);

        if (desiredDevice == null)
        {
            await DisconnectAsync();

            return state with {DesiredDevId = desiredDeviceId, ConnectedDevId = string.Empty};
        }

        // Already connected to the requested device, so it is only recorded as desired, with no
        // reconnect.
        if (state.Connected?.Id == desiredDeviceId)
        {
            return state with {DesiredDevId = desiredDeviceId};
        }

        if (state.Connected != null)
        {
            await DisconnectAsync();
        }

        await ConnectAsync(desiredDevice);

        return state with {DesiredDevId = desiredDeviceId, ConnectedDevId = desiredDeviceId};
    }

    /// <summary>
    /// Applies a new device list. Connected is still read from the previous list, so it tells
    /// whether a device was connected before this update.
    /// </summary>
    protected async Task<State> ProcessDevsUpdatedAsync(ReadOnlyList<Device> devices, State state)
    {
        if (state.Connected == null)
        {
            if (state.DesiredDevId.IsEmpty())
            {
                return state with {Devices = devices};
            }

            // A remembered desired device that has just appeared is connected automatically.
            var newDesiredDevice = devices.FirstOrDefault(dev => dev.Id == state.DesiredDevId);

            if (newDesiredDevice != null)
            {
                await ConnectAsync(newDesiredDevice);

                return state with {Devices = devices, ConnectedDevId = newDesiredDevice.Id};
            }

            return state with {Devices = devices};
        }

        // dev is connected
        if (devices.Any(dev => dev.Id == state.ConnectedDevId))
        {
            return state with {Devices = devices};
        }

        // The connected device has left the list, so it is disconnected and only the connected id
        // is cleared. The kept desired id lets it reconnect later.
        await DisconnectAsync();

        return state with {Devices = devices, ConnectedDevId = string.Empty};
    }

    public IObservable<State> GetStateStream()
    {
      // Device lists are forwarded only after initialization reports true; a false value maps to
      // an empty stream.
      var eventsStream = GetInitializationCompletedStream()
                        .SwitchMap
                         (
                             inited =>
                                 inited
                                     ? GetDevicesStream()
                                        .Select
                                         (
                                             devs =>
                                                 new IDevEvents.DevicesUpdate(devs) as IDevEvents
                                         )
                                     : Observable.Empty<IDevEvents>()
                         );

      // Each true initialization value also yields an InitCompleted event, which loads the device
      // snapshot. DistinctUntilChanged drops states equal to the previous one by record equality.
      return Observable.Merge
                       (
                           eventsStream,
                           _selectSubj.Select(devId => new IDevEvents.SelectDevice(devId) as IDevEvents),
                           GetInitializationCompletedStream()
                              .Where(inited => inited)
                              .Select(_ => IDevEvents.InitCompleted.Instance as IDevEvents)
                       )
                       .ScanConcat
                        (
                            State.Initial,

                            (state, _event) =>
                            {
                                // Each event picks an async handler that receives the previous
                                // state, and its awaited result becomes the next state.
                                Task<State> task = _event switch
                                                   {
                                                       IDevEvents.DevicesUpdate e =>
                                                           ProcessDevsUpdatedAsync(e.Devices, state),

                                                       IDevEvents.SelectDevice e =>
                                                           ProcessDeviceSelectedAsync(e.DeviceId, state),

                                                       IDevEvents.InitCompleted => ProcessInitCompletedAsync(state),

                                                       _ => throw new Exception($"Unknown event {_event}")
                                                   };

                                // Turns the task into an observable for ScanConcat and logs the
                                // previous state, the event and the new state at Verbose level.
                                return task.ToObservable().Do(newState =>
                                                                  _log.Verbose
                                                                      (
                                                                          "Prev state - {PrevDeviceListState}, event - {DeviceListEvent}, new state - {NewDeviceListState}",
                                                                          state,
                                                                          _event,
                                                                          newState
                                                                      )
                                                             );
                            }
                        )
                       .DistinctUntilChanged();
    }

    /// <summary>
    /// Requests a device by id; an empty id disconnects and clears the selection. Only current
    /// subscribers of GetStateStream see it.
    /// </summary>
    public void Select(string deviceId)
    {
        _selectSubj.OnNext(deviceId);
    }

    /// <summary>
    /// A null snapshot leaves the state unchanged, including InitialSearchCompleted. Otherwise the
    /// list goes through the normal update logic before the flag is set.
    /// </summary>
    private async Task<State> ProcessInitCompletedAsync(State state)
    {
        var devs = GetDevices();

        if ( devs == null)
        {
            return state;
        }

        var newState = await ProcessDevsUpdatedAsync(devs, state);

        return newState with {InitialSearchCompleted = true};
    }
}
