/*
 * Two bit values that choose thumbnail or live preview behavior for a tab.
 */
namespace _talraNo.Platform.Windows.TaskBar
{
    public enum TaskbarActiveTabSetting
    {
        UseMdiThumbnail = 0x00000001,
        UseMdiLivePreview = 0x00000002
    }
}
