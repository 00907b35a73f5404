/*
 * Api subscribes to the detector's connection events. Each event joins the first existing Device
 * that shares a serial number, or else creates a new Device. A new device is appended to the
 * published list and announced on DeviceAdded. The device is removed and announced on
 * DeviceRemoved the first time its connection count reaches zero. The list is replaced on every
 * change, never edited in place, and Dispose ends the subscription and disposes the transport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.ConnectionDetection;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.Logging;

namespace Fenlario.NET.Sdk.Core;

internal interface IApiInternal : IApi
{
    IApiLogger Logger { get; }

    ITransport Transport { get; }
}

/// <summary>
/// Gathers the detected connections into devices: a device shows while it has a connection.
/// </summary>
internal class Api : IApiInternal, IDisposable
{
    /// <summary>
    /// Starts with an empty list, so DeviceList subscribers get a value at once.
    /// </summary>
    private readonly BehaviorSubject<IReadOnlyList<IDevice>> devices = new(Array.Empty<IDevice>());
    private readonly Subject<IDevice> added = new();
    private readonly Subject<IDevice> removed = new();
    private readonly IDisposable subscription;
    private readonly object gate = new();

    public Api(IConnectionDetector connectionDetector, ITransport transport, ILogger logger)
    {
        Transport = transport;
        Logger = logger;
        subscription = connectionDetector.ConnectionEvents.Subscribe(OnConnection, e => logger.WriteException(e));
    }

    public IApiLogger Logger { get; }

    public ITransport Transport { get; }

    public IReadOnlyList<IDevice> CurrentDevices => devices.Value;

    public IObservable<IReadOnlyList<IDevice>> DeviceList => devices.AsObservable();

    public IObservable<IDevice> DeviceAdded => added.AsObservable();

    public IObservable<IDevice> DeviceRemoved => removed.AsObservable();

    private void OnConnection(IConnectionEvent connectionEvent)
    {
        Device device;
        bool isNew;
        lock (gate)
        {
            // A shared serial number is enough; for example, device {"A","B"} and event {"B"}
            // match, while an event with no serials never matches.
            device = devices.Value.OfType<Device>().FirstOrDefault(d => d.SerialNumbers.Intersect(connectionEvent.SerialNumbers).Any());
            isNew = device == null;
            device ??= new Device(connectionEvent);
        }
        // Runs outside the lock, for both new and existing devices.
        device.AddConnection(connectionEvent);
        if (isNew)
        {
            // Take(1) removes the device only once, on the first zero count, and ends the watch.
            device.ConnectionList.Where(c => c.Count == 0).Take(1).Subscribe(_ => RemoveDevice(device));
            lock (gate)
                devices.OnNext(devices.Value.Append(device).ToList());
            Logger.Write($"Device added: {device}");
            added.OnNext(device);
        }
    }

    private void RemoveDevice(Device device)
    {
        lock (gate)
            devices.OnNext(devices.Value.Where(d => d != device).ToList());
        Logger.Write($"Device removed: {device}");
        removed.OnNext(device);
    }

    public void Dispose()
    {
        subscription.Dispose();
        Transport.Dispose();
    }
}
