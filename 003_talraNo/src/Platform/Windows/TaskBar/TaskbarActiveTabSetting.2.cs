/*
 * Bit values choosing MDI thumbnail or live preview for the active tab.
 */
namespace _talraNo.Platform.Windows.TaskBar;

public enum TaskbarActiveTabSetting
{
    UseMdiThumbnail = 0x1,
    UseMdiLivePreview = 0x2
}
