namespace Fenlario.NET.Sdk.Comm;

/// <summary>
/// The device connector's id of one attached device.
/// </summary>
internal readonly record struct TransportId(string Value)
{
    public override string ToString() => Value;
}
