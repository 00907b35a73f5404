using System.Threading.Tasks;

namespace _talraNo.Headsets.Yealink;

/// <summary>
/// Manages the headset communication callbacks
/// </summary>
internal interface IDeviceConnector
{
    /// <summary>
    /// Connecting names a device, whereas DisconnectAsync takes no argument.
    /// </summary>
    Task ConnectAsync(Device device);

    Task DisconnectAsync();
}
