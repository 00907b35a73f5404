namespace _talraNo.Data.CallForwarding.Enums;

/// <summary>
/// On/off settings in forwarding profiles.
/// </summary>
public enum CallForwardingSwitcherSettingsType
{
    IsInternalDestinationAlwaysAvailable = 1,

    IsExternalDestinationAlwaysAvailable = 2,

    EnableMobileRinging = 3,

    AcceptMultipleCalls = 4,

    AcceptPushNotifications = 5,
}
