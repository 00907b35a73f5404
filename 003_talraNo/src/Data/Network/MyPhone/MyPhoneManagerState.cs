/*
 * Manager states; LicenseNotAccepted is 0 and Active is 6.
 */
namespace _talraNo.Data.Network.MyPhone;
public enum MyPhoneManagerState
{
    LicenseNotAccepted,
    NoProfile,
    Deactivated,
    Blacklisted,
    NotSupported,
    WrongCredentials,
    Active
}
