/*
 * Immutable data for one recording participant: directory number, name and type, caller ID and
 * optional contact.
 */
using _talraNo.Data.Contacts;
using MyPhone.Notifications;
using Contact = _talraNo.Data.Contacts.Contact;

namespace _talraNo.Data.Recordings;

public sealed record RecordingParticipantRecord(
    string Dn,
    string DnName,
    DnType DnType,
    string CallerId,
    Contact? Contact);
