/*
 * Renders lines of text into a GDI+ bitmap and converts GDI+ bitmaps into WinUI image types.
 * ConvertTextToBitmap measures each line with GetDemensions, derives the canvas size from those
 * sizes and the settings, then hands drawing to DrawTextString. The two async extensions encode a
 * bitmap into an in-memory stream (PNG or BMP) and load it back through the Windows imaging APIs.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Graphics.Imaging;
using Bitmap = System.Drawing.Bitmap;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;
using StringFormat = System.Drawing.StringFormat;

namespace _talraNo.Data.Util;

public static class BitmapUtils
{
    public static Bitmap ConvertTextToBitmap(TextToImageSettings settings, out int sumHeight, params string[] lines)
    {
        // An empty lines array makes the Max calls below throw InvalidOperationException.
        IEnumerable<Size> sizes = lines.Select(line => GetDemensions(settings, line));

        int width = sizes.Max(x => x.Width);
        sumHeight = sizes.Sum(x => x.Height);
        int maxHeight = sizes.Max(x => x.Height);
        int maxSide = new[] {width, maxHeight}.Max();

        // Height is the larger of the summed heights and equal rows plus gaps: three 20-pixel
        // lines with LineGap 4 give max(60, 68) = 68. Square uses the larger of the widest line
        // and the tallest single line for both sides.
        Size dimensions = new(settings.Square ? maxSide : width,
            settings.Square ? maxSide : Math.Max(sumHeight, maxHeight * lines.Length + settings.LineGap * (lines.Length - 1)));

        return DrawTextString(dimensions, settings.PaddingLeft, maxHeight, settings.Background, settings.Foreground,
            settings.Font, settings.LineGap, settings.Format,lines);
    }

    private static Bitmap DrawTextString(Size dimensions, int paddingLeft, int lineHeight, Color bgColor, Color fgColor, Font font, int lineGap, StringFormat? format = null, params string[] lines)
    {
        // The padding widens the canvas so that text shifted right by paddingLeft still has the
        // full measured width.
        Bitmap bitmap = new(dimensions.Width + paddingLeft, dimensions.Height, PixelFormat.Format32bppArgb);

        using Graphics graphicsHandle = Graphics.FromImage(bitmap);
        
        graphicsHandle.Clear(bgColor);
        var yOffset = 0;
        foreach (var line in lines)
        {
            graphicsHandle.DrawString(line, font, new SolidBrush(fgColor), new RectangleF(paddingLeft, yOffset, dimensions.Width, dimensions.Height), format);
            // Rows advance by the tallest line's height plus the gap, which matches the height
            // worked out in ConvertTextToBitmap.
            yOffset += lineHeight + lineGap;
        }

        return bitmap;
    }

    private static Size GetDemensions(TextToImageSettings settings, string line)
    {
        using Graphics g = Graphics.FromHwnd(IntPtr.Zero);
        var size = g.MeasureString(line, settings.Font).ToSize();
        // ToSize truncates fractions, so the extra pixel keeps the width from falling below the
        // measured value.
        return new Size(size.Width + 1, size.Height);
    }

    public static async Task<Windows.Graphics.Imaging.SoftwareBitmap> ConvertBitmapToSoftwareBitmapAsync(this Bitmap bitmap)
    {
        using var memory = new MemoryStream();
        bitmap.Save(memory, ImageFormat.Png);
        // Rewind so the decoder reads the encoded image from its start.
        memory.Seek(0, SeekOrigin.Begin);

        var decoder = await BitmapDecoder.CreateAsync(memory.AsRandomAccessStream());
        return await decoder.GetSoftwareBitmapAsync(BitmapPixelFormat.Bgra8, BitmapAlphaMode.Premultiplied);
    }

    public static async Task<BitmapImage> ConvertBitmapToImageAsync(this Bitmap bitmap)
    {
        using var memoryStream = new MemoryStream();
        bitmap.Save(memoryStream, ImageFormat.Bmp);
        memoryStream.Seek(0, SeekOrigin.Begin);

        var result = memoryStream.AsRandomAccessStream();

        var image = new BitmapImage();
        result.Seek(0);
        // Awaited inside the using scope so the stream stays open while the image loads.
        await image.SetSourceAsync(result);
        return image;
    }
}
