/*
 * Sealed record pairing a Default and a Communication VceMediaDevGuid, compared by value.
 */
using _talraNo.Telephony;
using System.Text.Json.Serialization;

namespace _talraNo.Data.Settings;

public sealed record DefaultVceDevices(
    VceMediaDevGuid Default,
    VceMediaDevGuid Communication);
