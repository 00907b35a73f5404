/*
 * Immutable record holding six device identifier strings, split into a playback group and a
 * capture group.
 */
namespace _talraNo.Data.Settings;

public record AudioConfig(
  string PlaybackDevGuid,
  string DefaultPlaybackDevGuid,
  string CommunicationPlaybackDevGuid,
  string CaptureDevGuid,
  string DefaultCaptureDevGuid,
  string CommunicationCaptureDevGuid);
