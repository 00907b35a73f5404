/*
 * Decides whether a device can do call control and creates a MultiCallControl for it. The first
 * connection whose HID channel has a hook-switch input descriptor on the telephony page is chosen.
 * Creation fails with FeatureNotSupportedException when no such connection exists, and with
 * SdkUsageException when the call lock isn't granted.
 */
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Fenlario.NET.Sdk.Core;
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.DeviceConnector.Protocol.Events;
using Fenlario.NET.Sdk.Modules.CallControl.CallLock;
using Fenlario.NET.Sdk.Modules.EasyCallControl.Types;

namespace Fenlario.NET.Sdk.Modules.EasyCallControl;

public class EasyCallControlFactory : IEasyCallControlFactory
{
    private readonly IApiInternal api;

    public EasyCallControlFactory(IApi api)
    {
        // Only API objects that also implement IApiInternal work here; any other IApi throws
        // InvalidCastException.
        this.api = (IApiInternal)api;
    }

    /// <summary>
    /// A device supports it when one of its connections reports the telephony hook switch.
    /// </summary>
    public bool SupportsEasyCallControl(IDevice device) => FindHid(device) != null;

    /// <summary>
    /// Takes the device's call lock first; a device another softphone holds fails.
    /// </summary>
    public async Task<IMultiCallControl> CreateMultiCallControl(IDevice device, MultiInitialState initialState)
    {
        var hid = FindHid(device) ?? throw new FeatureNotSupportedException($"{device.Name} has no call control.");
        var callLock = new DeviceCallLock(new ConnectionCallLock(api.Transport), device, (ILogger)api.Logger);
        // Only the first value of the lock observable is awaited, and false means the lock wasn't
        // granted.
        if (!await callLock.TryTakeCallLock().FirstAsync())
            throw new SdkUsageException($"The call lock of {device.Name} is held by another softphone.");
        // The lock is handed to MultiCallControl, whose Teardown releases it.
        return new MultiCallControl(hid.Connection, hid.Channel, callLock, initialState);
    }

    private static (IConnection Connection, Comm.IHidChannel Channel)? FindHid(IDevice device)
    {
        // Connections are scanned in the order the device lists them, so with several matches the
        // earliest one wins.
        foreach (var connection in device.CurrentConnections)
        {
            if (connection.TryGetChannel(out Comm.Hid.HidChannel hid) &&
                hid.Channel.FindDescriptor(Telephony.Page, Telephony.HookSwitch, ReportType.Input) != null)
                return (connection, hid.Channel);
        }
        return null;
    }
}
