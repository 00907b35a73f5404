/*
 * Holds an access token and its scheme type, masks the token in structured logs, and builds an
 * Authorization header of the form "Type Token".
 */
using System.Collections.Generic;
using Destructurama.Attributed;

namespace _talraNo.Data.Network.MyPhone.Authentification;

public record AccessToken(string Token, string Type)
{
    [LogMasked]
    public string Token { get; init; } = Token;
    public string Type { get; init; } = Type;
    public KeyValuePair<string, string> GetAuthHeader() => new("Authorization", $"{Type} {Token}");
}
