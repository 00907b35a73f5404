/*
 * Pairs the available media devices with the one currently chosen for ringing.
 */
using _talraNo.Data.Util;
using _talraNo.Telephony;

namespace _talraNo.Data.Settings;

public record RingerDeviceState(ReadOnlyList<MediaDevice> MediaDevices, MediaDevice SelectedDevice);
