/*
 * Shrinks an image until its encoded file fits a byte limit. It tries up to five progressively
 * smaller sizes and, at each size, four quality levels from 90 down to 60, keeping the first
 * output that fits. The output uses the source format's encoder when one exists and falls back to
 * JPEG; false means no attempt fitted.
 */
using System.Drawing;
using System.Drawing.Imaging;
using _talraNo.Data.Util;

namespace _talraNo.Platform.Windows;

public class WindowsImageResizer : IImageResizer
{
    public bool MinifyImage(string imagePath, string minifiedImagePath, long maxSize)
    {
        using var fs = File.OpenRead(imagePath);
        using var bitmapImage = new Bitmap(fs);
        var multiplier = 1d;
        const double cSquare2 = 0.7071;
        // Each pass multiplies the target area by 0.7071, so the sides shrink by about 16% per
        // pass and the area halves every two passes.
        for (var i = 1; i <= 5; i++)
        {
            var newSize = CalcNewSize(bitmapImage.Width, bitmapImage.Height, maxSize, multiplier);
            // A limit too small to give even one pixel in each direction produces zero dimensions,
            // and the method gives up.
            if (newSize.Width == 0 || newSize.Height == 0)
            {
                return false;
            }

            using var newBitmap = new Bitmap(bitmapImage, newSize.Width, newSize.Height);
            var imageCodecInfo = GetEncoder(bitmapImage.RawFormat) ??
                                 GetEncoder(ImageFormat.Jpeg) ??
                                 throw new Exception("Failed to find supported format of encoder");
            var quality = 90L;
            bool success;
            for (var j = 1; j <= 4; j++)
            {
                Encode(minifiedImagePath, newBitmap, imageCodecInfo, quality);
                var dims = FileUtils.GetFileSize(minifiedImagePath);
                success = dims <= maxSize;
                if (success)
                {
                    return true;
                }

                quality -= 10;
            }

            multiplier *= cSquare2;
        }

        return false;
    }

    private static void Encode(string tempFile, Bitmap bitmapImage, ImageCodecInfo encoder, long quality)
    {
        var encoderParameters = new EncoderParameters(1);
        var qualityParam = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
        encoderParameters.Param[0] = qualityParam;
        try
        {
            bitmapImage.Save(tempFile, encoder, encoderParameters);
        }
        catch (Exception e)
        {
            try
            {
                // A failed save deletes the partial output before rethrowing. If the deletion also
                // fails, both errors are thrown together.
                File.Delete(tempFile);
            }
            catch (Exception e2)
            {
                throw new AggregateException(e, e2);
            }

            throw;
        }
    }

    private static Size CalcNewSize(int width, int height, long maxSize, double multiplier)
    {
        // Aims for a pixel count of about multiplier × maxSize at the source aspect ratio, never
        // upscaling. For example, 4000×3000 with maxSize 1,000,000 and multiplier 1 gives a height
        // of sqrt(750000) ≈ 866 and a width of 1154.
        var fileSize = Math.Min(Math.Sqrt((multiplier * maxSize) * height / width), height);
        var newWidth = Math.Min(width, (int)(width / (double)(height) * fileSize));
        var newHeight = (int)(fileSize);
        return new Size(newWidth, newHeight);
    }

    private static ImageCodecInfo? GetEncoder(ImageFormat format)
    {
        return ImageCodecInfo.GetImageEncoders().FirstOrDefault(encoder => encoder.FormatID == format.Guid);
    }
}
