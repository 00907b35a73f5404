namespace _talraNo.Data.Network.MyPhone
{
    /// <summary>
    /// Active is the only state meaning a usable connection.
    /// </summary>
    public enum MyPhoneManagerState
    {
        LicenseNotAccepted,
        NoProfile,
        Deactivated,
        Blacklisted,
        NotSupported,
        WrongCredentials,
        Active,
    }
}
