namespace _talraNo.Data.Monitoring;

/// <summary>
/// Specifies whether call quality monitoring is enabled.
/// </summary>
public enum QualityMonitoringStatus
{
    /// <summary>
    /// Unknown is 0, so an unset status is neither enabled nor disabled.
    /// </summary>
    Unknown,
    Disabled,
    Enabled
}
