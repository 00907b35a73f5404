namespace _talraNo.Data.Conferences;

/// <summary>
/// Represents the status of a participant within a conference bridge.
/// </summary>
public enum ConfParticipantStatus
{
    /// <summary>
    /// The participant is disconnected from the conference.
    /// </summary>
    Disconnected,
    
    /// <summary>
    /// The conference server failed to reach the participant's phone.
    /// </summary>
    FailedToReach,
    
    /// <summary>
    /// The participant is in the process of joining the conference.
    /// </summary>
    Joining,
    
    /// <summary>
    /// The conference server has put the participant on hold.
    /// </summary>
    HeldByConference,
    
    /// <summary>
    /// The participant has put the conference call on hold.
    /// </summary>
    HeldByParticipant,
    
    /// <summary>
    /// The participant is successfully connected to the conference.
    /// </summary>
    Connected,
    
    /// <summary>
    /// The participant is connected but their audio is muted.
    /// </summary>
    Muted,
}
