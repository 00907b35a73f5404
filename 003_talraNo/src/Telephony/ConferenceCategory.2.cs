namespace _talraNo.Telephony;

public enum ConferenceCategory
{
    /// <summary>
    /// Zero is NotAConference, so default values read as no conference.
    /// </summary>
    NotAConference = 0,
    AdHocPublic,
    AdHocPrivate,
    Scheduled
}
