namespace _talraNo.Platform;

/// <summary>
/// A HID device found by IHidDevicesService; SerialNumber is null when the device could not be
/// queried.
/// </summary>
public record HidDeviceInfo(string Id, int VendorId, string Product, string? SerialNumber);
