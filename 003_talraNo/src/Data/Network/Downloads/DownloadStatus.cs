/*
 * Download states with explicit values 0 to 4.
 */
namespace _talraNo.Data.Network.Downloads;
public enum DownloadStatus
{
    Scheduled = 0,
    Downloading = 1,
    Finished = 2,
    Error = 3,
    Cancelled = 4
}
