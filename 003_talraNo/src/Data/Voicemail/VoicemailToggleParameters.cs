/*
 * Carries a voicemail's Id together with its IsNew flag as one immutable record value.
 */
using _talraNo.Data.Contacts;
using _talraNo.Data.Util;
using MyPhone.Notifications;

namespace _talraNo.Data.Voicemail;

public record VoicemailToggleParameters(int Id, bool IsNew);
