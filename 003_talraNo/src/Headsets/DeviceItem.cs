/*
 * Pairs a device with a flag saying whether it is selected.
 */
using _talraNo.Data.Util;
using Device = _talraNo.Data.Util.Device;

namespace _talraNo.Headsets;

public record DeviceItem(Device Device, bool IsSelected);
