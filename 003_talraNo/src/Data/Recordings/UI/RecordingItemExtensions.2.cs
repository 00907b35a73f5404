using System;

namespace _talraNo.Data.Recordings.UI;

public static class RecordingItemExtensions
{
    /// <summary>
    /// Builds the same key used elsewhere for a recording's file: profile, id and start date.
    /// </summary>
    public static RecordingDownloadRequest ToDownloadRequest(this RecordingItem recording)
    {
        ArgumentNullException.ThrowIfNull(recording);

        return new RecordingDownloadRequest(recording.ProfileInfo, recording.Id, recording.StartDate);
    }
}
