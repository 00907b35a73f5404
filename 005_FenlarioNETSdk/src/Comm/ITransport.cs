using System;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Actions;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;

namespace Fenlario.NET.Sdk.Comm;

/// <summary>
/// The link to the device connector: events it reports and actions sent to it.
/// </summary>
internal interface ITransport : IDisposable
{
    event EventHandler FatalError;

    IObservable<EventBase> DeviceConnectorEvents { get; }

    void Start();

    void WriteAction(ActionBase action);
}
