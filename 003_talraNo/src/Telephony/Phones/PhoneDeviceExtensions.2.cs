using System.ComponentModel;
using FontAwesome6;

namespace _talraNo.Telephony.Phones;

public static class PhoneDeviceExtensions
{
    /// <summary>
    /// Any value outside the three known device types, including undefined casts, throws
    /// InvalidEnumArgumentException instead of returning a fallback icon.
    /// </summary>
    public static EFontAwesomeIcon GetDeviceIcon(this PhoneDeviceType phoneDeviceType)
    {
        // Adding a PhoneDeviceType member needs a matching arm here, or calls for it will throw.
        return phoneDeviceType switch
        {
            PhoneDeviceType.Softphone => EFontAwesomeIcon.Solid_Headphones,
            PhoneDeviceType.Mobile => EFontAwesomeIcon.Solid_MobileScreenButton,
            PhoneDeviceType.HardPhone => EFontAwesomeIcon.Solid_Phone,
            _ => throw new InvalidEnumArgumentException(nameof(phoneDeviceType), (int)phoneDeviceType, typeof(PhoneDeviceType))
        };
    }
}
