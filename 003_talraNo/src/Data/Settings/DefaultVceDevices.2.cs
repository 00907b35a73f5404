using _talraNo.Telephony;

namespace _talraNo.Data.Settings;

/// <summary>
/// Pairs the device chosen as default with the one chosen for communication.
/// </summary>
public sealed record DefaultVceDevices(VceMediaDevGuid Default, VceMediaDevGuid Communication);
