using _talraNo.Data.Util;

namespace _talraNo.Data.Shell.UI
{
    /// <summary>
    /// Each value equals its number of days, so the value can be used as a day count.
    /// </summary>
    public enum MonitoringDuration
    {
        [LocalizeEnum(Key = "t_CallMonitorPeriod1day/Text")]
        Days1 = 1,
        [LocalizeEnum(Key = "t_CallMonitorPeriod3days/Text")]
        Days3 = 3,
        [LocalizeEnum(Key = "t_CallMonitorPeriod5days/Text")]
        Days5 = 5,
        [LocalizeEnum(Key = "t_CallMonitorPeriod7days/Text")]
        Days7 = 7,
    }
}
