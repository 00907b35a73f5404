namespace _talraNo.Data.Network.MyPhone.State;

/// <summary>
/// Holds a number together with the bridge number it is reached through.
/// </summary>
public record struct ExtensionBridgeNumber(string BridgeNumber, string Number);
