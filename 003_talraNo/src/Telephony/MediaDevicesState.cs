/*
 * Snapshot of capture and playback devices together with the selected device of each kind.
 */
using _talraNo.Data.Util;

namespace _talraNo.Telephony;

public record MediaDevicesState(ReadOnlyList<MediaDevice> CaptureDevices, MediaDevice SelectedCaptureDevice, ReadOnlyList<MediaDevice> PlaybackDevices, MediaDevice SelectedPlaybackDevice);
