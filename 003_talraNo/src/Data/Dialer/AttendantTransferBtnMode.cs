/*
 * Two transfer button modes; MakeCallForTransfer is 0, the default.
 */
namespace _talraNo.Data.Dialer;
public enum AttendantTransferBtnMode
{
    MakeCallForTransfer,
    CommitTransfer
}
