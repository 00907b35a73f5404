/*
 * Holds the colours, font, padding, line gap, squareness and string format used to draw text as an
 * image. Two factory methods give presets for drag and drop and for a taskbar badge.
 */
using System.Drawing;
using System.Drawing.Text;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media.Imaging;
using Serilog;
using Windows.Storage;
using Color = System.Drawing.Color;
using RectangleF = System.Drawing.RectangleF;

namespace _talraNo.Data.Util;

public record TextToImageSettings(
    Color Foreground,
    Color Background,
    Font Font,
    int PaddingLeft = 0,
    int LineGap = 0,
    bool Square = false,
    StringFormat? Format = null)
{
    /// <summary>
    /// A gray 12-point Segoe UI on a transparent background with PaddingLeft 20; the other values
    /// keep their defaults.
    /// </summary>
    public static TextToImageSettings DragAndDropSettings() => new(
        Color.Gray,
        Color.Transparent,
        new Font("Segoe UI", 12),
        20
    );

    /// <summary>
    /// White bold text on an opaque colour given as RGB, with a square image and text centred on
    /// both axes without trimming; if StatusFont is null, DefaultFont is used.
    /// </summary>
    public static TextToImageSettings TaskBarBadgeSettings() => new(
        Color.White,
        Color.FromArgb(0,150,209),
        new Font(SystemFonts.StatusFont ?? SystemFonts.DefaultFont, FontStyle.Bold),
        0, 
        0,
        true,
        new StringFormat
        {
            Trimming = StringTrimming.None,
            LineAlignment = StringAlignment.Center,
            Alignment = StringAlignment.Center
        }
    );
}
