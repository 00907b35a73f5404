namespace _talraNo.Data.Conferences;

/// <summary>
/// Defines conference types available in the system.
/// </summary>
public enum ConfType
{
    /// <summary>
    /// A standard audio-only conference.
    /// </summary>
    Audio,
    
    /// <summary>
    /// A web meeting conference.
    /// </summary>
    WebMeeting,
    
    /// <summary>
    /// A mixed audio and web meeting conference.
    /// </summary>
    Mixed,
}
