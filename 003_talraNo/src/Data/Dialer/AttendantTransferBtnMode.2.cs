namespace _talraNo.Data.Dialer;

/// <summary>
/// The button first places the consult call, then commits the transfer.
/// </summary>
public enum AttendantTransferBtnMode
{
    MakeCallForTransfer,
    CommitTransfer
}
