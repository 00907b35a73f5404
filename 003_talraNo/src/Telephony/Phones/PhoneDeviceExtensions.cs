/*
 * Maps each phone device type to a Font Awesome icon for display.
 */
using System.ComponentModel;
using FontAwesome6;

namespace _talraNo.Telephony.Phones
{
    public static class PhoneDeviceExtensions
    {
        /// <summary>
        /// Softphone, Mobile and HardPhone each get their own icon; any other value, such as an
        /// undefined integer cast to the enum, throws InvalidEnumArgumentException carrying that
        /// raw integer.
        /// </summary>
        public static EFontAwesomeIcon GetDeviceIcon(this PhoneDeviceType phoneDeviceType) =>
            phoneDeviceType switch
            {
                PhoneDeviceType.Softphone => EFontAwesomeIcon.Solid_Headset,
                PhoneDeviceType.Mobile => EFontAwesomeIcon.Solid_MobileRetro,
                PhoneDeviceType.HardPhone => EFontAwesomeIcon.Solid_Phone,
                _ => throw new InvalidEnumArgumentException(nameof(phoneDeviceType), (int)phoneDeviceType, typeof(PhoneDeviceType))
            };
    }
}
