/*
 * Immutable record carrying one call's display data, from number and contact details to status
 * flags and timestamps.
 */
using _talraNo.Infrastructure.Resources;
using _talraNo.Telephony;

using System.Diagnostics.CodeAnalysis;

namespace _talraNo.Data.Dialer;

/// <summary>
/// CrmUrl is marked AllowNull, and ActivationTime and SignalLevel are nullable, so these may be
/// absent.
/// </summary>
public sealed record CallItem(string Id, string Number, string Name, string ResolvedName,
    string Initials, string Facilities,
    bool ContactResolved, string PicturePath, Uri PictureUrl, bool IsCrmContact, [AllowNull] Uri CrmUrl,
    string Status, bool IsRinging, bool CanAnswer, bool IsSelected,
    DateTime CreateTime, DateTime? ActivationTime,
    SignalLevel? SignalLevel, bool ShowSignalLevel);
