/*
 * Flag values for tab thumbnail and peek options, combinable bitwise.
 */
namespace _talraNo.Platform.Windows.TaskBar;

public enum SetTabPropertiesOption
{
    None = 0x0,
    UseAppThumbnailAlways = 0x1,
    UseAppThumbnailWhenActive = 0x2,
    UseAppPeekAlways = 0x4,
    UseAppPeekWhenActive = 0x8
}
