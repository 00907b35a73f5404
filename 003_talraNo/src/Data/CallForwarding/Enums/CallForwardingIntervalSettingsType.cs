namespace _talraNo.Data.CallForwarding.Enums;

/// <summary>
/// Integer settings in forwarding profiles.
/// </summary>
public enum CallForwardingIntervalSettingsType
{
    NoAnswerTimeout = 1
}
