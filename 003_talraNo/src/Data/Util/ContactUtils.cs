/*
 * Provides contact display helpers: a default avatar image URI and a mapping from communication
 * type to a Font Awesome icon.
 */
using FontAwesome6;

namespace _talraNo.Data.Util;

public static class ContactUtils
{
    public static Uri DefaultContactImage => new  Uri("ms-appx:///Assets/Images/user.png");
    
    public static EFontAwesomeIcon GetIcon(Contacts.CommunicationType type)
    {
        // Extension shares the user icon with the home numbers, and any type not listed falls back
        // to the phone icon.
        return type switch
        {
            Contacts.CommunicationType.Mobile
                or Contacts.CommunicationType.Mobile2 => EFontAwesomeIcon.Solid_Mobile,
            Contacts.CommunicationType.Extension
                or Contacts.CommunicationType.Home
                or Contacts.CommunicationType.Home2 => EFontAwesomeIcon.Solid_User,
            Contacts.CommunicationType.Business
                or Contacts.CommunicationType.Business2 => EFontAwesomeIcon.Solid_Briefcase,
            Contacts.CommunicationType.HomeFax
                or Contacts.CommunicationType.BusinessFax => EFontAwesomeIcon.Solid_Fax,
            Contacts.CommunicationType.Email => EFontAwesomeIcon.Regular_Envelope,
            _ => EFontAwesomeIcon.Solid_Phone
        };
    }
}
