using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Windows.Graphics.Imaging;
using Microsoft.UI.Xaml.Media.Imaging;

namespace _talraNo.Data.Util
{
    /// <summary>
    /// Utilities for bitmap manipulation
    /// </summary>
    public static class BitmapUtils
    {
        /// <summary>
        /// Converts text to image
        /// </summary>
        /// <param name="settings">Conversion settings</param>
        /// <param name="sumHeight">Text block height</param>
        /// <param name="lines">Text lines</param>
        /// <returns>Resulting bitmap</returns>
        public static Bitmap ConvertTextToBitmap(TextToImageSettings settings, out int sumHeight, params string[] lines)
        {
            // Lazy query: each aggregate below over it runs it again, measuring every line
            // anew. With no lines, Max throws InvalidOperationException.
            var measures = lines.Select(line => GetDemensions(settings, line));
            var maxWidth = measures.Select(x => x.Width).Max();
            var maxHeight = measures.Select(x => x.Height).Max();
            sumHeight = maxHeight * lines.Length + settings.LineGap * (lines.Length - 1);
            // In square mode both sides take the larger of the widest line and the text block height,
            // e.g. 120 wide and 18 tall gives 120 by 120.
            var maxDim = new[] { maxWidth, sumHeight }.Max();
            return DrawTextString(new Size(settings.Square ? maxDim : maxWidth, settings.Square ? maxDim : sumHeight),
                                  settings.PaddingLeft, maxHeight,
                                  settings.Background, settings.Foreground, settings.Font, settings.LineGap,
                                  settings.Format, lines);
        }

        /// <summary>
        /// Rasterizes text lines
        /// </summary>
        /// <param name="dimensions">Resulting image dimensions</param>
        /// <param name="paddingLeft">Text shift</param>
        /// <param name="lineHeight">Text line height</param>
        /// <param name="bgColor">Background color</param>
        /// <param name="fgColor">Foreground color</param>
        /// <param name="font">Font</param>
        /// <param name="lineGap">Gap between lines</param>
        /// <param name="format">Text format</param>
        /// <param name="lines">Lines</param>
        /// <returns>Resulting bitmap</returns>
        private static Bitmap DrawTextString(Size dimensions, int paddingLeft, int lineHeight, Color bgColor, Color fgColor, Font font,
                                             int lineGap, StringFormat? format = null, params string[] lines)
        {
            // Width is extended by the padding so shifted text keeps its full measured width, e.g.
            // 120 plus 4 gives 124.
            var bitmap = new Bitmap(dimensions.Width + paddingLeft, dimensions.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using var graphics = Graphics.FromImage(bitmap);
            graphics.Clear(bgColor);
            var y = 0;
            foreach (var line in lines)
            {
                graphics.DrawString(line, font, new SolidBrush(fgColor), new RectangleF(paddingLeft, y, dimensions.Width, dimensions.Height), format);
                // Every line advances by the tallest line's height plus the gap, so lines are
                // evenly spaced whatever their own height.
                y += lineHeight + lineGap;
            }

            return bitmap;
        }

        /// <summary>
        /// Converts bitmap to Windows software bitmap
        /// </summary>
        /// <param name="bitmap">Source bitmap</param>
        /// <returns>Software bitmap</returns>
        public static async Task<SoftwareBitmap> ConvertBitmapToSoftwareBitmapAsync(this Bitmap bitmap)
        {
            using var ms = new MemoryStream();
            // PNG keeps the alpha channel, and the decoder reads from the current position, so the
            // stream is rewound first.
            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            ms.Seek(0, SeekOrigin.Begin);
            var decoder = await BitmapDecoder.CreateAsync(ms.AsRandomAccessStream());
            // Bgra8 with premultiplied alpha is the format XAML SoftwareBitmapSource accepts.
            return await decoder.GetSoftwareBitmapAsync(BitmapPixelFormat.Bgra8, BitmapAlphaMode.Premultiplied);
        }

        /// <summary>
        /// Converts bitmap to image
        /// </summary>
        /// <param name="bitmap">Bitmap</param>
        /// <returns>Image</returns>
        public static async Task<BitmapImage> ConvertBitmapToImageAsync(this Bitmap bitmap)
        {
            using var ms = new MemoryStream();
            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            ms.Seek(0, SeekOrigin.Begin);
            var raStreamRandomAccessStream = ms.AsRandomAccessStream();
            var bitmapImage = new BitmapImage();
            // The wrapper is rewound as well, because SetSourceAsync reads from its current
            // position.
            raStreamRandomAccessStream.Seek(0);
            await bitmapImage.SetSourceAsync(raStreamRandomAccessStream);
            return bitmapImage;
        }

        /// <summary>
        /// Returns the dimension of the text string with its specified font
        /// </summary>
        private static Size GetDemensions(TextToImageSettings settings, string line)
        {
            // A null window handle measures against the screen device context, so sizes follow
            // screen DPI.
            using var graphics = Graphics.FromHwnd(IntPtr.Zero);
            var textSize = graphics.MeasureString(line, settings.Font).ToSize();
            // ToSize truncates, so one pixel is added to keep the last glyph from clipping, e.g.
            // 57.8 becomes 57, then 58.
            return new Size(textSize.Width + 1, textSize.Height);
        }
    }
}
