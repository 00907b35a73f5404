/*
 * Immutable account profile read from provisioning XML: identity, credentials, server addresses,
 * tunnel, DTMF and codec settings. Destructurama LogMasked attributes hide secret properties in
 * structured logs.
 */
using System.Collections.Immutable;
using Destructurama.Attributed;
using _talraNo.Telephony.Core;

namespace _talraNo.Data.Profiles;

public record Profile(
    [property: LogMasked(ShowFirst = 8, Text = "...")]
    string GUID,
    string Name,
    string Number,
    [property: LogMasked]
    string AuthUser,
    [property: LogMasked]
    string AuthPassword,
    ImmutableList<string> MyPhoneUrls,
    ImmutableList<string> Domains,
    [property: LogMasked]
    string TunnelPwd,
    int TunnelPort,
    [property: LogMasked]
    ImmutableList<string> ReprovisioningUrls,
    DtmfType DtmfType,
    ImmutableList<string> AudioCodecs,
    ImmutableList<string> ExtAudioCodecs,
    bool IsActive,
    string VoicemailNumber,
    [property: LogMasked]
    string RefreshToken,
    string ServerVersion
);
