using System.Collections.Immutable;
using System.Text.Json.Serialization;
using Destructurama.Attributed;
using _talraNo.Telephony.Core;

namespace _talraNo.Data.Profiles;

/// <summary>
/// Provisioning profile as parsed. LogMasked keeps secrets out of destructured logs; Guid shows
/// only its first 8 characters followed by "...". Deserializing JSON without "GUID" fails.
/// </summary>
public record RawProfile(
    [property: LogMasked(ShowFirst = 8, Text = "...")] [property: JsonPropertyName("GUID")] [property: JsonRequired] string Guid,
    string Name,
    string Number,
    [property: LogMasked] string AuthUser,
    [property: LogMasked] string AuthPassword,
    ImmutableArray<string> MyPhoneUrls,
    ImmutableArray<string> Domains,
    [property: LogMasked] string TunnelPwd,
    int TunnelPort,
    [property: LogMasked] ImmutableArray<string> ReprovisioningUrls,
    DtmfType DtmfType,
    ImmutableArray<string> AudioCodecs,
    ImmutableArray<string> ExtAudioCodecs,
    bool IsActive,
    string VoicemailNumber,
    [property: LogMasked] string? RefreshToken,
    string? ServerVersion
);
