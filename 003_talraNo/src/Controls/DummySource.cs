/*
 * A source with no content whose static empty BitmapImage is shared by all instances.
 */
using Microsoft.UI.Xaml.Media.Imaging;

namespace _talraNo.Controls
{
    public record DummySource: IDrawableSource
    {
        public static readonly Microsoft.UI.Xaml.Media.ImageSource Dummy = new BitmapImage();
    }
   
}
