/*
 * Root of the configuration file; each section starts as a default instance, so an omitted section
 * still yields non-null settings.
 */
namespace Fenlario.NET.Sdk.Configuration
{
    internal class SdkConfiguration
    {
        public TransportLoggingConfiguration TransportLogging { get; set; } = new TransportLoggingConfiguration();
        public DeviceConnectorConfiguration DeviceConnector { get; set; } = new DeviceConnectorConfiguration();
        public GnpConfiguration Gnp { get; set; } = new GnpConfiguration();
    }
}
