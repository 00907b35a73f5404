using _talraNo.Telephony;
using _talraNo.Data.Util;

namespace _talraNo.Data.Settings;

/// <summary>
/// Lists the available media devices together with the one selected for ringing.
/// </summary>
public record RingerDeviceState(
    ReadOnlyList<MediaDevice> MediaDevices,
    MediaDevice SelectedDevice);
