/*
 * Contract for checking and turning on named device connector features.
 */
namespace Fenlario.NET.Sdk.Comm;

internal interface IDeviceConnectorFeatureSwitchBoard
{
    bool IsEnabled( string featureName );
    void Enable( string featureName );
}
