/*
 * Lists voicemail download states; NotStarted is first and so the default.
 */
namespace _talraNo.Data.Voicemail;

public enum DownloadStatus
{
    NotStarted,
    Downloading,
    Downloaded
}
