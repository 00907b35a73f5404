namespace _talraNo.Data.Dialer;
using _talraNo.Data.Util;

/// <summary>
/// Conference button mode.
/// </summary>
public enum ConfBtnMode
{
    /// <summary>
    /// Lets user to choose conference type manually.
    /// </summary>
    [LocalizeEnum(Key = "t_BtnConference/Text")]
    SelectMethod,

    /// <summary>
    /// Creates new conference using INVITE.
    /// </summary>
    [LocalizeEnum(Key = "t_ConfMerge/Text")]
    CreateConsultatively,

    /// <summary>
    /// Merges calls to conference using REFER.
    /// </summary>
    [LocalizeEnum(Key = "t_ConfMerge/Text")]
    MergeToConf,

    /// <summary>
    /// Allows user to create new conference, add or remove participant.
    /// </summary>
    [LocalizeEnum(Key = "t_BtnConference/Text")]
    ManageConf,
}
