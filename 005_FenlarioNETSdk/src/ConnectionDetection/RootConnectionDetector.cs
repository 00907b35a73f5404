/*
 * Turns each attach event from the transport into a connection event by building a HID descriptor
 * and a connection. For devices whose descriptor supports GNP it reads device type and serial
 * number over the default GNP channel; other devices get a basic USB event with vendor id, product
 * id and name. A failed attempt yields null, which is filtered out so one bad device does not end
 * the stream. The stream is shared, so all subscribers see the same events.
 */
using Fenlario.NET.Sdk.Comm;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Serialization;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.LanvaRen;
using Fenlario.NET.Sdk.LanvaRen.DataTypes;
using Fenlario.NET.Sdk.ToolsAndHelpers;
using Fenlario.NET.Sdk.Utilities;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.ConnectionDetection;

internal class RootConnectionDetector : IRootConnectionDetector
{
    /// <summary>
    /// Device type reported when the connection has no default GNP channel.
    /// </summary>
    public const DeviceType DefaultDeviceType = DeviceType.Any;
    private readonly ITransport                    transport;
    private readonly ILogger                       logger;
    private readonly IConnectionFactory            connectionFactory;
    private readonly IGnpAddressProbe              gnpAddressProbe;
    private readonly IRetryStrategy                retryStrategy;

    public IObservable<IConnectionEvent> ConnectionEvents { get; }

    public RootConnectionDetector(ITransport                    transport,
                                  ILogger                       logger,
                                  IConnectionFactory            connectionFactory,
                                  IGnpAddressProbe              gnpAddressProbe,
                                  IRetryStrategy                retryStrategy)
    {
        this.transport        = transport;
        this.logger           = logger;
        this.connectionFactory = connectionFactory;
        this.gnpAddressProbe  = gnpAddressProbe;
        this.retryStrategy    = retryStrategy;

        ConnectionEvents = transport.DeviceConnectorEvents.OfType<EventAttach>()
                                    .SelectAsync(TryCreateConnectionEvent)
                                    .WhereNotNull()
                                    .Share();
    }

    private async Task<IConnectionEvent?> TryCreateConnectionEvent(EventAttach attach)
    {
        // Stays null on any exception, so the caller drops this attach.
        IConnectionEvent? connectionEvent = null;

        try
        {
            var hidDescriptor = HidDescriptor.From(attach);
            var connection    = await connectionFactory.CreateConnection(attach.TransportId, hidDescriptor, ConnectionType.Usb);

            if (hidDescriptor.SupportsGnp())
            {
                connectionEvent = await CreateConnectionEvent(attach, connection);
            }
            else
            {
                connectionEvent = new BasicUsbDeviceConnectionEvent(connection, attach.Vid, attach.Pid, attach.Name);
            }
        }
        catch (DeviceDisconnectedException e)
        {
            // A disconnect during setup, including a GNP timeout after cancellation in
            // CreateConnectionEvent, is expected and logged at info level; other failures are
            // logged as errors.
            logger.Info($"The USB connection '{attach.TransportId}' was removed again before it was announced: {e.Message}");
        }
        catch (Exception e)
        {
            logger.Error($"Failed to read basic properties from newly detected device '{attach.TransportId}': {e}");
        }

        return connectionEvent;
    }

    private async Task<IConnectionEvent> CreateConnectionEvent(EventAttach attach, IConnectionInternal connection)
    {
        // Defaults used when no default GNP channel exists: type Any, the serial number from the
        // attach event, and no address.
        var deviceType   = DefaultDeviceType;
        Address? address = null;
        var serialNumber = attach.SerialNumber;

        if (connection.TryGetChannel(out IDefaultGnpChannel? gnpChannel))
        {
            // Scoped to this if block; its IsCancellationRequested decides below whether a reply
            // timeout counts as a disconnect.
            using var cancellation = CancellationSubscription.From(connection);

            try
            {
                // The reply is checked with CheckLength(d, 2) and its second byte is cast, so a
                // reply [0x00, 0x05] gives (DeviceType)5.
                deviceType   = await gnpChannel!.Read(IdentSubcommand.Type)
                                                .Deserialize(d =>
                                                 {
                                                     ListSerialization.CheckLength(d, 2);
                                                     return (DeviceType)d[1];
                                                 });

                // The serial number read over GNP replaces the one from the attach event.
                serialNumber = await gnpChannel!.Read(IdentSubcommand.SerialNumber)
                                                .Deserialize(d => Utf8String.From(d)
                                                                            .Value);

                address = gnpChannel.Address;
            }
            catch (ReplyTimeoutException) when (cancellation.IsCancellationRequested)
            {
                // A timeout while cancellation is requested is reported as a disconnect; other
                // timeouts propagate and are logged as errors by TryCreateConnectionEvent.
                throw new DeviceDisconnectedException();
            }
        }

        // GnpAddress stays null when no GNP channel was found; otherwise the address id is cast to
        // byte before conversion.
        return new ConnectionEvent
        {
            SerialNumbers = new[] { serialNumber },
            Vid           = attach.Vid,
            Pid           = attach.Pid,
            Name          = attach.Name,
            GnpAddress    = (GnpAddress?)(byte?)address?.Id,
            DeviceType    = deviceType,
            Connection    = connection
        };
    }
}
