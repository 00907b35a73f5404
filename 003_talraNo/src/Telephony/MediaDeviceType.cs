namespace _talraNo.Telephony
{
    /// <summary>
    /// Default and Communication are separate roles, so one device may hold both.
    /// </summary>
    public enum MediaDeviceType
    {
        Default,
        Communication,
        Normal,
    }
}
