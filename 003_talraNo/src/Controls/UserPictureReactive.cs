/*
 * Defines a converter that uppercases strings and strips their whitespace, plus two interfaces
 * whose nested records describe image sources.
 */
using _talraNo.Data.Extensions;
using FontAwesome6;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using ReactiveUI;
using System.Text.RegularExpressions;

namespace _talraNo.Controls;

public partial class AvatarInitialsConverter : IValueConverter
{
    [GeneratedRegex(@"\s+")]
    private static partial Regex WhiteSpaces();

    /// <summary>
    /// Removes every whitespace run, then uppercases, so "ann lee" becomes "ANNLEE"; non-strings
    /// return unchanged.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, string language)
        => value is string str ? WhiteSpaces().Replace(str, string.Empty).ToUpper() : value;

    public object ConvertBack(object value, Type targetType, object parameter, string language)
        => throw new NotImplementedException();
}

public interface IDrawableSource
{
    /// <summary>
    /// Each nested record struct is one kind of source: an ImageSource, a font icon, or a file
    /// path.
    /// </summary>
    public record struct Drawable(ImageSource Source) : IDrawableSource;
    public record struct FontIcon(EFontAwesomeIcon Icon) : IDrawableSource;
    public record struct FilePath(string Path) : IDrawableSource;
}

public interface IStatusImageSource
{
    public sealed record ExtStatus(ExtensionStatus Status) : IStatusImageSource;
    /// <summary>
    /// A status image is either an extension status or any drawable source.
    /// </summary>
    public sealed record ProviderImage(IDrawableSource ImageSource) : IStatusImageSource;
}


public partial class UserPictureReactive : ReactiveUserControl<UserPictureVm>;
