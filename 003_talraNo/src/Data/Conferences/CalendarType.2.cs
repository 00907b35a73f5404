using _talraNo.Data.Util;

namespace _talraNo.Data.Conferences
{
    /// <summary>
    /// Each member carries a resource key for its display text; values are explicit, so keep them
    /// stable when adding calendars.
    /// </summary>
    public enum CalendarType
    {
        [LocalizeEnum(Key = "t_Google/Text")]
        Google = 0,
        [LocalizeEnum(Key = "t_Microsoft365/Text")]
        M365 = 1,
        [LocalizeEnum(Key = "t_OutlookOnline/Text")]
        Outlook = 2,
        [LocalizeEnum(Key = "t_iCal/Text")]
        Ics = 3,
        [LocalizeEnum(Key = "t_BRIVOLIADirectEmail/Text")]
        Email = 4,
    }
}
