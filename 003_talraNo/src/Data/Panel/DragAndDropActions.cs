/*
 * Drop actions numbered 1 to 3, so zero matches no member.
 */
namespace _talraNo.Data.Panel;

public enum DragAndDropActions
{
    BlindTransfer = 1,
    AttendedTransfer,
    Divert
}
