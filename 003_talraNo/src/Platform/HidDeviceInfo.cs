namespace _talraNo.Platform;

/// <summary>
/// One HID device interface found for a vendor: its interface id, product name and USB serial
/// number (null when the device gives none).
/// </summary>
public sealed record HidDeviceInfo(string Id, int VendorId, string Product, string? SerialNumber);
