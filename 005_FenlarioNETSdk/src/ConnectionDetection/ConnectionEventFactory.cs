/*
 * Builds a ConnectionEvent for a new connection by reading its serial numbers, product id and
 * device name over a retrying GNP channel at the given address. Every failure is caught.
 * Disconnects, including a transmit-failed nack, are logged at info level and other errors at
 * error level. In each failure case the method returns null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Serialization;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.LanvaRen;
using Fenlario.NET.Sdk.Utilities;

using NackException = Fenlario.NET.Sdk.LanvaRen.NackException;
using NackSubcommand = Fenlario.NET.Sdk.LanvaRen.NackSubcommand;

namespace Fenlario.NET.Sdk.ConnectionDetection;

internal class ConnectionEventFactory(ILogger logger, ISerialNumberReader serialNumberService, IRetryStrategy retryStrategy) : IConnectionEventFactory
{
    public async Task<IConnectionEvent?> CreateFrom(IConnectionInternal connection, Address address, DeviceType deviceType, int vendorId)
    {
        try
        {
            // The retry wrapper applies to all three reads below.
            var gnpChannel = connection.GetChannel<IGnpCommunicationChannel>().WithRetry(retryStrategy);

            IReadOnlyList<string> serialNumbers = await serialNumberService.ReadSerialNumbers(gnpChannel, address);

            // The delegate supplies the parent device's product id cast to ushort in place of the
            // parsed value when DeserializeOr falls back, so that path requires a parent with a
            // device.
            var productId = await gnpChannel.Read(address, IdentSubcommand.Pid).DeserializeOr(UintSerialization.ParseUint16, () => (ushort)connection.ParentConnection!.Device!.ProductId);

            string deviceName = await gnpChannel.Read(address, IdentSubcommand.DeviceName).Deserialize(GnpDeserializer.StringDeserializer);

            // The stored GNP address is the address id narrowed to a byte.
            return new ConnectionEvent
            {
                SerialNumbers = serialNumbers,
                Vid = vendorId,
                Pid = productId,
                Name = deviceName,
                GnpAddress = (GnpAddress)(byte)address.Id,
                DeviceType = deviceType,
                Connection = connection
            };
        }
        catch (DeviceDisconnectedException)
        {
            LogDisconnectDuringDiscovery(connection);
        }
        catch (NackException e)
        {
            // A transmit-failed nack is logged the same way as a disconnect; any other nack is
            // logged as a discovery error.
            if (e.Nack == NackSubcommand.TransmitFailed)
            {
                LogDisconnectDuringDiscovery(connection);
            }
            else
            {
                LogDiscoveryError(e, connection);
            }
        }
        catch (Exception e)
        {
            LogDiscoveryError(e, connection);
        }

        // Reached only after a caught exception.
        return null;
    }

    private void LogDisconnectDuringDiscovery(IConnectionInternal connection)
    {
        logger.Info($"The child connection '{connection.Id}' was removed again before it was announced.");
    }

    private void LogDiscoveryError(Exception ex, IConnectionInternal connection)
    {
        logger.Error(ex, $"An error occurred during child device discovery. The connection <{connection.Id}> could not be added.");
    }
}
