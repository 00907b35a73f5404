namespace _talraNo.Data.Conferences
{
    /// <summary>
    /// Values are explicit numbers; keep them fixed when adding states.
    /// </summary>
    public enum ConfParticipantStatus
    {
        Disconnected = 0,
        FailedToReach = 1,
        Joining = 2,
        HeldByConference = 3,
        HeldByParticipant = 4,
        Connected = 5,
        Muted = 6,
    }
}
