/*
 * Record struct whose equality compares both the bridge number and the id.
 */
namespace _talraNo.Data.Network.MyPhone.State;

public record struct UniqueExtensionId(string BridgeNumber, int Id);
