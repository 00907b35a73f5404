/*
 * Immutable settings record holding a user agent and a blacklisting-emulation flag.
 */
namespace _talraNo.Data.Network.MyPhone;

public record MyPhoneHttpClientSettings(string UserAgent, bool EmulateBlacklisting);
