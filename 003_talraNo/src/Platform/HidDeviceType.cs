/*
 * HID device filter: All (0, the default) or TelephonyHeadset.
 */
namespace _talraNo.Platform;

public enum HidDeviceType
{
    All = 0,
    TelephonyHeadset,
}
