/*
 * Wraps a loaded BitmapImage so that it can act as an IDrawableSource.
 */
using Microsoft.UI.Xaml.Media.Imaging;

namespace _talraNo.Controls
{
    public record BitmapDrawableSource(BitmapImage BitmapImageSource) : IDrawableSource
    {
    }
}
