namespace _talraNo.Data.Recordings
{
    /// <summary>
    /// A tag object that can be used in controls that handles recording item download.
    /// </summary>
    public record RecordingDownloadTag
    {
    }
}
