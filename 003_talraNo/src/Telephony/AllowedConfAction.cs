/*
 * Which conference action is offered; None means no action is allowed.
 */
namespace _talraNo.Telephony
{
    public enum AllowedConfAction
    {
        None,
        SelectMethod,
        CreateConsultatively,
        MergeToPrivateConf,
        ManageExistingConf,
    }
}
