/*
 * Bit values naming which ThumbButton fields are filled in.
 */
namespace _talraNo.Platform.Windows.TaskBar
{
    public enum ThumbButtonMask
    {
        Bitmap = 0x00000001,
        Icon = 0x00000002,
        Tooltip = 0x00000004,
        THB_FLAGS = 0x00000008,
    }
}
