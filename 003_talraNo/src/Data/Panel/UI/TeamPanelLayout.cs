/*
 * Team panel placement options; None is the zero default.
 */
namespace _talraNo.Data.Panel.UI;

public enum TeamPanelLayout
{
    None = 0,
    Bottom,
    Right,
    Fullscreen,
}
