/*
 * Holds the feature-name keys passed to the device connector feature switch board.
 */
namespace Fenlario.NET.Sdk.Comm;

internal static class DeviceConnectorFeatureName
{
    public const string Gnp = "gnp";
}
