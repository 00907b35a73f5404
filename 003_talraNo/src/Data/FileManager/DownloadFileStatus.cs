/*
 * Download states; 00, 01 and 02 are plain decimal 0, 1 and 2.
 */
namespace _talraNo.Data.FileManager;
public enum DownloadFileStatus
{
    ReadyForDownloading = 00,
    Downloading = 01,
    Downloaded = 02
}
