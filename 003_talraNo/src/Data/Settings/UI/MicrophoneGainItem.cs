namespace _talraNo.Data.Settings.UI;

public sealed record MicrophoneGainItem : AudioSettingValueItem
{
    /// <summary>
    /// Both constructors validate or snap against the same supported gain list.
    /// </summary>
    public MicrophoneGainItem(int percentage) : base(percentage, MicrophoneGainHelper.SupportedGains)
    {
    }

    public MicrophoneGainItem(float normalizedPercentage) : base(normalizedPercentage, MicrophoneGainHelper.SupportedGains)
    {
    }
}
