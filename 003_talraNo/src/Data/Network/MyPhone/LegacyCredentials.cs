/*
 * Username and password pair whose password Destructurama masks when the record is logged.
 */
using Destructurama.Attributed;

namespace _talraNo.Data.Network.MyPhone;

internal sealed record LegacyCredentials(string Username, [property: LogMasked] string Password);
