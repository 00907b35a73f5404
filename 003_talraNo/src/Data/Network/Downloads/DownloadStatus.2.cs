/*
 * Lifecycle states of a download, from scheduled to finished, error or cancelled.
 */
namespace _talraNo.Data.Network.Downloads;

public enum DownloadStatus
{
    Scheduled,
    Downloading,
    Finished,
    Error,
    Cancelled
}
