/*
 * Holds the drag-and-drop property key string for active call info items.
 */
using _talraNo.Data.Panel.UI;

namespace _talraNo.Data.Panel;

public static class ActiveCallInfoMetaData
{
    public const string DragAndDropPropertyId = "ActiveCallInfoItem";
}
