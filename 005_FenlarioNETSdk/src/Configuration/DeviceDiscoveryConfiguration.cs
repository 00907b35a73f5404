namespace Fenlario.NET.Sdk.Configuration;

/// <summary>
/// Represents the configuration settings for device discovery.
/// </summary>
public sealed class DeviceDiscoveryConfiguration
{
    /// <summary>
    /// Bluetooth classic depends on, and requires, Bluetooth pairing.
    /// To avoid side effects regarding pairing and number of connections for the device, this feature is disabled by default.
    /// </summary>
    public bool EnableBluetoothClassic { get; set; }
}
