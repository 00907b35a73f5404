/*
 * Turns a service voicemail into an immutable record for display and search, tied to a profile,
 * caller id and optional matched contact. Search terms come from contact names and caller name,
 * received time and duration are converted, and blank optional fields become null.
 */
using _talraNo.Data.Contacts;
using MyPhone.Notifications;
using Contact = _talraNo.Data.Contacts.Contact;
using _talraNo.Data.Util;

namespace _talraNo.Data.Voicemail
{
    public record VoicemailRecord(
        string ProfileGuid,
        int Id,
        string CallerName,
        string[] SearchHeap,
        string CallerId,
        Contact? Contact,
        System.DateTime ReceivedAt,
        TimeSpan Duration,
        bool IsNew,
        string Transcription,
        string Filename,
        string? GroupBox,
        string? HeardBy)
    {
        public static VoicemailRecord Create(string profileGuid, string callerId, VoiceMail vmail, Contact? contact)
        {
            // With a contact the heap holds first name, last name, then caller name; without one,
            // only the caller name.
            var searchHeaps = contact != null
                ? [contact.FirstName, contact.LastName, vmail.CallerName]
                : new[] { vmail.CallerName };

            return new VoicemailRecord(
                profileGuid,
                vmail.Id,
                vmail.CallerName,
                searchHeaps,
                callerId,
                contact,
                DateTimeUtils.ToDateTime(vmail.ReceivedAt),
                TimeSpan.FromMilliseconds(vmail.Duration),
                vmail.IsNew,
                vmail.Transcription,
                vmail.Filename,
                NormalizeString(vmail.GroupBox),
                NormalizeString(vmail.HeardBy)
            );
        }

        /// <summary>
        /// Empty text becomes null, so readers test only for null.
        /// </summary>
        private static string? NormalizeString(string? value) => value.IsNullOrEmpty() ? null : value;
    }
}
