/*
 * Immutable account profile holding identity, credentials, server URLs, tunnel, DTMF and codec
 * settings, and version info.
 */
using _talraNo.Data.Util;
using _talraNo.Telephony.Core;
using Destructurama.Attributed;

namespace _talraNo.Data.Profiles;

/// <summary>
/// Serilog destructuring masks the credentials, tunnel password and reprovisioning URLs, while Guid
/// keeps its first 8 characters visible.
/// </summary>
public record Profile(
    [property: LogMasked(ShowFirst = 8, Text = "...")] string Guid,
    string Name,
    string Number,
    [property: LogMasked] string AuthUser,
    [property: LogMasked] string AuthPassword,
    ReadOnlyList<string> MyPhoneUrls,
    ReadOnlyList<string> Domains,
    [property: LogMasked] string TunnelPwd,
    int TunnelPort,
    [property: LogMasked] ReadOnlyList<string> ReprovisioningUrls,
    DtmfType DtmfType,
    ReadOnlyList<string> AudioCodecs,
    ReadOnlyList<string> ExtAudioCodecs,
    bool IsActive,
    string VoicemailNumber,
    string ServerVersion);
