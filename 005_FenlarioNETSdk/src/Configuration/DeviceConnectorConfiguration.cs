/*
 * Holds the path and arguments read from the DeviceConnector section of the configuration file.
 */
namespace Fenlario.NET.Sdk.Configuration
{
    internal class DeviceConnectorConfiguration
    {
        public string Path { get; set; }
        public string Arguments { get; set; }
    }
}
