namespace _talraNo.Telephony
{
    /// <summary>
    /// None is the default, meaning no conference action.
    /// </summary>
    public enum AllowedConfAction
    {
        None,
        SelectMethod,
        CreateConsultatively,
        MergeToPrivateConf,
        ManageExistingConf
    }
}
