/*
 * Record holding a bridge's number and prefix plus its groups.
 */
using _talraNo.Data.Util;

namespace _talraNo.Data.Network.MyPhone.State;

public record BridgeInfo(string BridgeNumber, string BridgePrefix, ReadOnlyList<GroupInfo> Groups);
