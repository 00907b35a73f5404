/*
 * Thread-safe set of feature flags keyed by name: Enable turns a name on, and IsEnabled reports
 * false for any name never enabled.
 */
using System.Collections.Concurrent;

namespace Fenlario.NET.Sdk.Comm;

internal class DeviceConnectorFeatureSwitchBoard : IDeviceConnectorFeatureSwitchBoard
{
    private readonly ConcurrentDictionary<string, bool> features = new();

    public void Enable( string featureName )
    {
        features.AddOrUpdate( featureName, true, ( _, _ ) => true );
    }

    public bool IsEnabled( string featureName )
    {
        // A missing key yields false, so features are off by default.
        return features.TryGetValue( featureName, out var isEnabled ) && isEnabled;
    }
}
