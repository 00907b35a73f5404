namespace _talraNo.Data.Settings.UI;

/// <summary>
/// Ringer volume setting limited to the supported values in RingerVolumeHelper.
/// </summary>
public sealed record RingerVolumeItem : AudioSettingValueItem
{
    public RingerVolumeItem(int percentage) : base(
        percentage,
        RingerVolumeHelper.SupportedVolumes)
    {
    }

    /// <summary>
    /// Builds the same item from a normalized value instead of a whole percentage.
    /// </summary>
    public RingerVolumeItem(float normalizedPercentage) : base(
        normalizedPercentage,
        RingerVolumeHelper.SupportedVolumes)
    {
    }
}
