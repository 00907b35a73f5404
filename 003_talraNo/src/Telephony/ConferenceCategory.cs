/*
 * The kind of conference a call belongs to; NotAConference marks ordinary calls.
 */
namespace _talraNo.Telephony
{
    public enum ConferenceCategory
    {
        NotAConference,
        AdHocPublic,
        AdHocPrivate,
        Scheduled,
    }
}
