namespace _talraNo.Data.CallForwarding.UI.Helpers;

public static class CallForwardingLimits
{
    /// <summary>
    /// Upper bounds for values entered in the forwarding settings UI.
    /// </summary>
    public const int CustomSettingsTextLength = 128;

    public const int NoAnswerTimeoutMinValue = 1;

    public const int NoAnswerTimeoutMaxValue = 600;
}
