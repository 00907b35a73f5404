/*
 * Picks a Font Awesome icon for each kind of contact communication and gives the packaged default
 * contact picture. The default image property builds a new Uri on each read.
 */
using System;
using FontAwesome6;
using _talraNo.Data.Contacts;

namespace _talraNo.Data.Util
{
    /// <summary>
    /// Contact utilities
    /// </summary>
    public static class ContactUtils
    {
        /// <summary>
        /// Default contact image URI
        /// </summary>
        public static Uri DefaultContactImage => new("ms-appx:///Assets/Images/user.png");

        /// <summary>
        /// Returns icon for the given communication type
        /// </summary>
        /// <param name="type">Communication type</param>
        /// <returns>Icon</returns>
        public static EFontAwesomeIcon GetIcon(CommunicationType type)
        {
            // Extension numbers share the house icon with home numbers, and any type not listed,
            // including values outside the named ones, falls back to the plain phone icon.
            return type switch
            {
                CommunicationType.Mobile or CommunicationType.Mobile2 => EFontAwesomeIcon.Solid_MobileButton,
                CommunicationType.Extension or CommunicationType.Home or CommunicationType.Home2 => EFontAwesomeIcon.Solid_House,
                CommunicationType.Business or CommunicationType.Business2 => EFontAwesomeIcon.Solid_Building,
                CommunicationType.HomeFax or CommunicationType.BusinessFax => EFontAwesomeIcon.Solid_Fax,
                CommunicationType.Email => EFontAwesomeIcon.Solid_Envelope,
                _ => EFontAwesomeIcon.Solid_Phone
            };
        }
    }
}
