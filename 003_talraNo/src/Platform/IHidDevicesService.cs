/*
 * Asynchronously lists HID devices for a vendor id and a type filter.
 */
using System.Collections.Immutable;

namespace _talraNo.Platform;

public interface IHidDevicesService
{
    Task<ImmutableArray<HidDeviceInfo>> GetHidDevicesAsync(int vendorId, HidDeviceType deviceType);
}
