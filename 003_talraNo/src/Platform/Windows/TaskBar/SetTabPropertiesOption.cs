/*
 * Tab property options. Each nonzero member is a separate bit, so options can be ORed together,
 * and None is zero.
 */
namespace _talraNo.Platform.Windows.TaskBar
{
    public enum SetTabPropertiesOption
    {
        None = 0x00000000,
        UseAppThumbnailAlways = 0x00000001,
        UseAppThumbnailWhenActive = 0x00000002,
        UseAppPeekAlways = 0x00000004,
        UseAppPeekWhenActive = 0x00000008
    }
}
