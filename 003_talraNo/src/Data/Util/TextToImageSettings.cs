/*
 * Immutable rendering options for drawing text into an image (colors, font, padding, line gap, a
 * square flag and an optional StringFormat), with two preset factories.
 */
using System.Drawing;

namespace _talraNo.Data.Util;

public record TextToImageSettings(
    Color Foreground,
    Color Background,
    Font Font,
    int PaddingLeft = 0,
    int LineGap = 0,
    bool Square = false,
    StringFormat? Format = null
)
{
    /// <summary>
    /// Each call allocates a new Font, so instances from separate calls never share one.
    /// </summary>
    public static TextToImageSettings DragAndDropSettings() => new(
        Foreground: Color.Gray,
        Background: Color.Transparent,
        PaddingLeft: 20,
        Font: new Font("Segoe UI", 12)
    );

    public static TextToImageSettings TaskBarBadgeSettings() => new(
        Foreground: Color.White,
        Background: Color.FromArgb(0, 150, 209),
        Font: new Font(SystemFonts.StatusFont ?? SystemFonts.DefaultFont, FontStyle.Bold),
        Square: true,
        Format: new StringFormat
        {
            Trimming = StringTrimming.None,
            LineAlignment = StringAlignment.Center,
            Alignment = StringAlignment.Center,
        }
    );
}
