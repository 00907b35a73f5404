namespace _talraNo.Data.Conferences;

using _talraNo.Data.Util;

/// <summary>
/// Defines calendar service types supported for integration, export, or file downloading.
/// </summary>
public enum CalendarType
{
    /// <summary>
    /// LocalizeEnum ties each member to its own resource key; renaming a member leaves its key
    /// untouched.
    /// </summary>
    [LocalizeEnum(Key = "t_Google/Text")]
    Google,
    
    [LocalizeEnum(Key = "t_Microsoft365/Text")]
    M365,
    
    [LocalizeEnum(Key = "t_OutlookOnline/Text")]
    Outlook,
    
    [LocalizeEnum(Key = "t_iCal/Text")]
    Ics,
    
    [LocalizeEnum(Key = "t_BRIVOLIADirectEmail/Text")]
    Email,
}
