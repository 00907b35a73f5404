/*
 * Maps JSON web token claims onto typed properties through System.Text.Json names, and derives
 * from the role list whether office-hours limits are lifted.
 */
using System.Text.Json.Serialization;

namespace _talraNo.Data.Network.MyPhone.Authentication;

public record JwtPayload(
    [property: JsonPropertyName("unique_name")]
    string UniqueName,
    [property: JsonPropertyName("jti")]
    string Jti,
    [property: JsonPropertyName("role")]
    IList<string> Role,
    [property: JsonPropertyName("MaxRole")]
    string MaxRole,
    [property: JsonPropertyName("nbf")]
    long NotBefore,
    [property: JsonPropertyName("exp")]
    long Expiration,
    [property: JsonPropertyName("iat")]
    long IssuedAt,
    [property: JsonPropertyName("iss")]
    string Issuer,
    [property: JsonPropertyName("aud")]
    string Audience
)
{
    /// <summary>
    /// True when Role holds at least one of the three group permissions, matched exactly and
    /// case-sensitively.
    /// </summary>
    public bool OverrideOfficeHours => 
        Role.Intersect(["Groups.Create", "Groups.ReadWrite", "Groups.Read"]).Any();
}
