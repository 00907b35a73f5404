namespace _talraNo.Data.Panel;

public static class ActiveCallInfoMetaData
{
    /// <summary>
    /// Both ends of a drag operation must use this same key string.
    /// </summary>
    public const string DragAndDropPropertyId = "ActiveCallInfoItem";
}
