using Microsoft.UI.Xaml.Media.Imaging;

namespace _talraNo.Controls;

public record QrCodeData(BitmapImage BitmapImage)
{
    /// <summary>
    /// A shared instance with a blank bitmap, usable where no code has been produced yet.
    /// </summary>
    public static readonly QrCodeData Empty = new QrCodeData(new BitmapImage());

    /// <summary>
    /// The link the code stands for; null when the phone has none.
    /// </summary>
    public string QrCodeUrl { get; init; }
}
