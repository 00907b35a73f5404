/*
 * Pairs a read-only list of media devices with the device that is currently selected.
 */
using System.Collections.Immutable;
using _talraNo.Data.Util;
using _talraNo.Telephony;

namespace _talraNo.Data.Settings;

public record AudioDeviceState(ReadOnlyList<MediaDevice> MediaDevices, MediaDevice SelectedDevice);
