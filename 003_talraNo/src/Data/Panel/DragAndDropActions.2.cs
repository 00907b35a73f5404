namespace _talraNo.Data.Panel;

public enum DragAndDropActions
{
    /// <summary>
    /// Values start at 1, so a default zero matches no defined action.
    /// </summary>
    BlindTransfer = 1,
    Divert = 2,
}
