namespace _talraNo.Data.Recordings;

public enum RecordingType
{
    /// <summary>
    /// All is zero and therefore the default filter.
    /// </summary>
    All,
    Personal,
}
