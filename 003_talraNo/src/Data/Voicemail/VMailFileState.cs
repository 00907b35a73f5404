/*
 * Immutable pairing of a voicemail file path with its download status.
 */
namespace _talraNo.Data.Voicemail;

public record VMailFileState(string Path, DownloadStatus Status) {}
