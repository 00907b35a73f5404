namespace _talraNo.Telephony
{
    /// <summary>
    /// Default and Communication are separate roles, so one device may hold both. Normal is zero:
    /// MediaDevice.SettingGuid saves every other type by name.
    /// </summary>
    public enum MediaDeviceType
    {
        Normal,
        Default,
        Communication,
    }
}
