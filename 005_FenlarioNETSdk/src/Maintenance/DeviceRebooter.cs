using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Commands;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.ToolsAndHelpers;
using static Fenlario.NET.Sdk.GNP.Commands.GnpCommands;

namespace Fenlario.NET.Sdk.Maintenance;

/// <summary>
/// Allows to request rebooting a device via the GNP protocol
/// </summary>
public class DeviceRebooter : IDeviceRebooter
{
    /// <summary>
    /// A property, so each throw gets a fresh exception instance with its own stack trace.
    /// </summary>
    private static DeviceStateException DenyRebootException =>
        new DeviceStateException("The device refused to reboot. It may be in a call.");

    /// <summary>
    /// Request reboot on the given device.
    /// </summary>
    public async Task Reboot(IDevice device)
    {
        // the reboot is requested by entering and then ending "config mode"
        var gnpChannel = device.GetGnpChannel();
        // End is only sent if entering config mode succeeded; any failure in EnterConfigMode skips
        // it.
        await EnterConfigMode(gnpChannel);
        await EndConfigMode(gnpChannel);
    }

    private async Task EnterConfigMode(IGnpChannel gnpChannel)
    {
        try
        {
            // A false reply means the device declined, reported the same way as an access-denied
            // nack.
            var configModeOk = await gnpChannel
                .Read(GnpEnterConfigMode)
                .FirstAsync();
            if (!configModeOk)
            {
                throw DenyRebootException;
            }
        }
        catch (UnsupportedRequestException)
        {
            throw new FeatureNotSupportedException("The device does not support programmatic reboot");
        }
        catch (NackException e) when (e.SubCommand == NackSubcommand.AccessDenied)
        {
            throw DenyRebootException;
        }
        catch (GnpException e)
        {
            throw new UnexpectedException("The device could not be rebooted", e);
        }
    }

    /// <summary>
    /// An empty reply counts as success, since the device may reboot before answering.
    /// </summary>
    private Task<bool> EndConfigMode(IGnpChannel gnpChannel) =>
        gnpChannel.Write(GnpEndConfigMode, true)
            .DefaultIfEmpty(true)
            .ToTask();
}

/// <summary>
/// Exception to indicate that the device is in a state which prevents the intended action
/// </summary>
[Serializable]
public class DeviceStateException : FenlarioException
{
    internal DeviceStateException(string message) : base(message, ErrorType.SdkUsageError)
    {
    }
}
