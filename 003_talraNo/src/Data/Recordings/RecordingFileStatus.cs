/*
 * Lists the states of a recording file, from ready for downloading to downloaded.
 */
namespace _talraNo.Data.Recordings;

public enum RecordingFileStatus
{
    ReadyForDownloading,
    Downloading,
    Downloaded
}
