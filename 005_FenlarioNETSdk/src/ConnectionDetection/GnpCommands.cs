/*
 * Static GNP command definitions, each pairing a command and subcommand with a payload builder or
 * a response parser.
 */
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Commands;
using Fenlario.NET.Sdk.GNP.Serialization;
using Fenlario.NET.Sdk.GNP.Types;

namespace Fenlario.NET.Sdk.ConnectionDetection;

internal static class GnpCommands
{
    /// <summary>
    /// The payload is fixed and the int[] argument is ignored, which is why the attach sender
    /// passes an empty array.
    /// </summary>
    public static readonly IGnpWriteCommand<int[]> GnpAttachEvent = new GnpWriteCommand<int[]>(
        GnpCommand.Events,
        GnpSubCommand.Id,
        _ => new byte[] { 05, 00 });

    /// <summary>
    /// Reads the device type from payload byte 1 after a two-byte length check.
    /// </summary>
    public static readonly IGnpReadCommand<DeviceType> GnpDeviceType = new GnpReadCommand<DeviceType>(
        GnpCommand.Identification,
        GnpSubCommand.Type,
        packet =>
        {
            packet.CheckLength(2);
            return (DeviceType)packet.Payload[1];
        });

    public static readonly IGnpReadWriteCommand<string, GnpAddress> GnpExternalSerialNumber = new GnpReadWriteCommand<string, GnpAddress>(
        0x02,
        0x28,
        StringSerialization.ParseLengthPrefixedString,
        address => new[] { (byte)address });

    public static readonly IGnpReadCommand<int> GnpPid = new GnpReadCommand<int>(
        GnpCommand.Identification,
        GnpSubCommand.FactoryDefault,
        UintSerialization.ParseUint16);

    /// <summary>
    /// Uses the same identification/type request as GnpDeviceType but returns only the responding
    /// packet's source address.
    /// </summary>
    public static readonly IGnpReadCommand<GnpAddress> GnpProbeAddress = new GnpReadCommand<GnpAddress>(
        GnpCommand.Identification,
        GnpSubCommand.Type,
        gnp => gnp.Source);
}
