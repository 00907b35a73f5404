namespace _talraNo.Data.CallForwarding.Enums
{
    /// <summary>
    /// Each rule comes in an internal and an external variant.
    /// </summary>
    public enum CallForwardingDestinationSettingsType
    {
        Internal = 1,

        External = 2,

        NoAnswerInternal = 3,

        NoAnswerExternal = 4,

        BusyOrUnregisteredInternal = 5,

        BusyOrUnregisteredExternal = 6,
    }
}
