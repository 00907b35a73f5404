namespace _talraNo.Platform
{
    /// <summary>
    /// All is the first member and so the default.
    /// </summary>
    public enum HidDeviceType
    {
        All,
        TelephonyHeadset,
    }
}
