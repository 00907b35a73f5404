/*
 * Enumerates what a download is for: an avatar, a custom path or recordings.
 */
namespace _talraNo.Data.Network.Downloads;

public enum DownloadType
{
    Avatar,
    CustomPath,
    Recordings
}
