namespace _talraNo.Data.CallForwarding.Enums;

/// <summary>
/// Free-text settings; their length is capped by CustomSettingsTextLength.
/// </summary>
public enum CallForwardingCustomSettingsType
{
    CustomStatusMessage = 1,

    CustomProfileName = 2
}
