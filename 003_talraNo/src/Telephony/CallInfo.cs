/*
 * Describes one call's party as an immutable record; only direction, number and contact-resolved
 * flag are required, while the rest default to empty strings, false or null.
 */
using _talraNo.Data.Conferences;
using _talraNo.Telephony.Core;

namespace _talraNo.Telephony;

/// <summary>
/// Being a record, two instances with equal fields compare equal, and a changed copy comes from a
/// with-expression.
/// </summary>
public sealed record CallInfo(Direction Direction, string Number, bool ContactResolved, string ResolvedName = "",
    string Facilities = "", string DisplayName = "", string LcName = "", string Initials = "", string PicturePath = "",
    bool HasContact = false, Uri? PictureUrl = null, bool IsExternalLineCall = false, bool IsCrmContact = false,
    bool IsPhoneBookContact = false, Uri? CrmUrl = null, string? Screening = null, ConferenceId? ConferenceId = null,
    int? LcId = null, int? LcCallId = null);
