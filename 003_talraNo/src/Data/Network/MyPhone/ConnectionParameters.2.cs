/*
 * Holds what one login needs: a profile id, candidate server URLs, credentials, and whether JWT
 * authentication applies.
 */
using Destructurama.Attributed;
using System.Collections.Immutable;

namespace _talraNo.Data.Network.MyPhone;

public record ConnectionParameters(
    string ProfileGuid,
    ImmutableList<string> Urls,
    string Login,
    [property: LogMasked] string? Password,
    [property: LogMasked] string? RefreshToken,
    bool UseJwtAuth);
