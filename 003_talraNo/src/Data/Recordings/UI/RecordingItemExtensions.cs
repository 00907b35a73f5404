/*
 * Turns a recording item into a download request built from its profile info, its id and the path
 * provider, after rejecting null arguments.
 */
using _talraNo.Data.Network.Downloads;
using System;

namespace _talraNo.Data.Recordings.UI
{
    public static class RecordingItemExtensions
    {
        public static RecordingDownloadRequest ToDownloadRequest(this RecordingItem recording, IPathProvider pathProvider)
        {
            ArgumentNullException.ThrowIfNull(recording);
            ArgumentNullException.ThrowIfNull(pathProvider);

            return RecordingDownloadRequest.Create(recording.ProfileInfo, recording.Id, pathProvider);
        }
    }
}
