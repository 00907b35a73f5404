using _talraNo.Data.Util;

namespace _talraNo.Data.Dialer
{
    /// <summary>
    /// Two modes share each resource key, so the button label alone does not tell them apart.
    /// </summary>
    public enum ConfBtnMode
    {
        [LocalizeEnum(Key = "t_BtnConference/Text")]
        SelectMethod,
        [LocalizeEnum(Key = "t_ConfMerge/Text")]
        CreateConsultatively,
        [LocalizeEnum(Key = "t_ConfMerge/Text")]
        MergeToConf,
        [LocalizeEnum(Key = "t_BtnConference/Text")]
        ManageConf
    }
}
