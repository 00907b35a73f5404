/*
 * Nested records form closed choices for a user picture: a drawable is an image source or a Font
 * Awesome icon, and a status image is an extension status or a provider drawable.
 */
using _talraNo.Data.Extensions;
using FontAwesome6;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using ReactiveUI;

namespace _talraNo.Controls;

public interface IDrawableSource
{
    public sealed record Drawable(ImageSource Source) : IDrawableSource
    {
        /// <summary>
        /// One shared instance wraps an empty bitmap, for when no real image is available.
        /// </summary>
        public static readonly Drawable Blank = new(new BitmapImage());
    }
    public sealed record FontIcon(EFontAwesomeIcon Icon) : IDrawableSource;
}

public interface IStatusImageSource
{
    public sealed record ExtStatus(ExtensionStatusType ExtStatusType) : IStatusImageSource;
    public sealed record ProviderImage(IDrawableSource ImageSource) : IStatusImageSource;
}

public class UserPictureReactive : ReactiveUserControl<UserPictureVm>
{
    public UserPictureReactive()
    {
    }
}
