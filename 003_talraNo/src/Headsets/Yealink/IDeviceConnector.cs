/*
 * Internal async connect to a Yealink SDK Device, and disconnect.
 */
using Yealink.USBHeadsetSDK.API;

namespace _talraNo.Headsets.Yealink;

internal interface IDeviceConnector
{
    Task ConnectAsync(Device device);

    Task DisconnectAsync();
}
