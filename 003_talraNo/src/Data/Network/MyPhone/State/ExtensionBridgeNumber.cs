/*
 * Record struct pairing an extension number with its bridge number.
 */
namespace _talraNo.Data.Network.MyPhone.State;

public record struct ExtensionBridgeNumber(string BridgeNumber, string Number);
