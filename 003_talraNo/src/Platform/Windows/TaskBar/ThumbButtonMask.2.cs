/*
 * Bit flags choosing which ThumbButton fields hold valid values.
 */
namespace _talraNo.Platform.Windows.TaskBar;

public enum ThumbButtonMask
{
    Bitmap = 0x1,
    Icon = 0x2,
    Tooltip = 0x4,
    THB_FLAGS = 0x8
}
