/*
 * Lets the user pick an image file, crop it in an AvatarCropper dialog, and re-encode it as a 128
 * by 128 JPEG, publishing the result through dependency properties. The click handler saves the
 * crop to an in-memory stream, then decodes it into a BitmapImage to learn its size. It then
 * decodes it again into a WriteableBitmap for raw pixels, which ResizeAsync encodes into a second
 * stream. That second stream feeds both the preview Drawable and the byte buffer. Setting
 * BitmapImageSource rebuilds PictureState through its change callback, so the preview and the
 * state stay in step.
 */
using System;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using Serilog;
using Windows.Graphics.Imaging;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;
using WinRT.Interop;
using WinUIEx;
using _talraNo.Controls;
using _talraNo.Data.Util;
using Drawable = _talraNo.Controls.IDrawableSource.Drawable;

namespace _talraNo.Data.Contacts.UI;

public sealed partial class EditContactPicture : UserControl {
    private readonly ILogger _logger;
    private readonly ILocalizationService _localizationService;

    public static readonly DependencyProperty PictureStateProperty = DependencyProperty.Register(
        nameof(PictureState),
        typeof(UserPictureState),
        typeof(EditContactPicture),
        new(null)
    );

    public UserPictureState? PictureState {
        get => (UserPictureState)GetValue(PictureStateProperty);
        set => SetValue(PictureStateProperty, value);
    }

    /// <summary>
    /// The change callback replaces PictureState whenever the drawable changes, including when it
    /// is set to null.
    /// </summary>
    public static readonly DependencyProperty BitmapImageSourceProperty = DependencyProperty.Register(
        nameof(BitmapImageSource),
        typeof(Drawable),
        typeof(EditContactPicture),
        new(null, (sender, ev) => { ((EditContactPicture)sender).PictureState = new((Drawable?)ev.NewValue, string.Empty, null); })
    );

    public Drawable? BitmapImageSource {
        get => (Drawable?)GetValue(BitmapImageSourceProperty);
        set => SetValue(BitmapImageSourceProperty, value);
    }

    /// <summary>
    /// Holds the encoded JPEG bytes of the 128 by 128 image; after deletion it is an empty array,
    /// not null.
    /// </summary>
    public static readonly DependencyProperty BitmapBufferProperty = DependencyProperty.Register(
        nameof(BitmapBuffer),
        typeof(byte[]),
        typeof(EditContactPicture),
        new(null)
    );

    public byte[]? BitmapBuffer {
        get => (byte[]?)GetValue(BitmapBufferProperty);
        set => SetValue(BitmapBufferProperty, value);
    }

    public EditContactPicture() {
        _logger = App.GetService<ILoggerFactory>().Get<EditContactPicture>();
        _localizationService = App.GetService<ILocalizationService>();
        InitializeComponent();
    }

    private async void ImagePicker_Click(object sender, RoutedEventArgs e) {
        try {
            FileOpenPicker fileOpenPicker = new() {
                ViewMode = PickerViewMode.Thumbnail,
                SuggestedStartLocation = PickerLocationId.PicturesLibrary,
            };
            fileOpenPicker.FileTypeFilter.Add(".jpg");
            fileOpenPicker.FileTypeFilter.Add(".jpeg");
            fileOpenPicker.FileTypeFilter.Add(".png");
            fileOpenPicker.FileTypeFilter.Add(".webp");
            fileOpenPicker.FileTypeFilter.Add(".gif");
            // Desktop WinUI pickers need the owning window handle before they are shown.
            InitializeWithWindow.Initialize(fileOpenPicker, App.MainWindow.GetWindowHandle());
            if (await fileOpenPicker.PickSingleFileAsync() is { } file) {
                var avatarCropper = new AvatarCropper();
                await avatarCropper.LoadAsync(file.Path);
                ContentDialog contentDialog = new() {
                    XamlRoot = XamlRoot,
                    Style = Application.Current.Resources["DefaultContentDialogStyle"] as Style,
                    Title = _localizationService.GetString("t_ChangeProfile/Text"),
                    PrimaryButtonText = _localizationService.GetString("t_Save/Text"),
                    CloseButtonText = _localizationService.GetString("t_Cancel/Text"),
                    DefaultButton = ContentDialogButton.Primary,
                    Content = avatarCropper,
                };
                // Only the primary (Save) button commits; cancelling or dismissing leaves all
                // properties unchanged.
                if (await contentDialog.ShowAsync() == ContentDialogResult.Primary) {
                    using var stream = new InMemoryRandomAccessStream();
                    await avatarCropper.SaveAsync(stream);
                    // The BitmapImage decode supplies the pixel size that the WriteableBitmap is
                    // constructed with before it decodes the same stream.
                    WriteableBitmap writableBitmap = await GetWritableBitImageAsync(stream, await GetBitmapImageAsync(stream));
                    using var icon128 = new InMemoryRandomAccessStream();
                    await ResizeAsync(writableBitmap, icon128);
                    // Assigning this fires the property callback, so PictureState is rebuilt from
                    // the resized image.
                    BitmapImageSource = new((await GetBitmapImageAsync(icon128)));
                    BitmapBuffer = ReadFully(icon128.AsStream());
                }
            }
        } catch (Exception ex) {
            // Any failure, from the picker through encoding, is logged and swallowed so the async
            // void handler cannot crash the app.
            _logger.Error(ex, "Failed to resize the image");
        }
    }

    private static byte[] ReadFully(Stream input) {
        // The stream is rewound first so the copy holds the whole content, whatever position the
        // writer left it at.
        input.Seek(0, SeekOrigin.Begin);
        using var ms = new MemoryStream();
        input.CopyTo(ms);
        return ms.ToArray();
    }

    private static async Task<BitmapImage?> GetBitmapImageAsync(IRandomAccessStream stream) {
        var bitmapImage = new BitmapImage();
        // Every decode seeks to the start because the same stream is read more than once.
        stream.Seek(0);
        await bitmapImage.SetSourceAsync(stream);
        return bitmapImage;
    }

    private static async Task<WriteableBitmap?> GetWritableBitImageAsync(IRandomAccessStream stream, BitmapImage bitmapImage) {
        var writeableBitmap = new WriteableBitmap(bitmapImage.PixelWidth, bitmapImage.PixelWidth);
        stream.Seek(0);
        await writeableBitmap.SetSourceAsync(stream);
        return writeableBitmap;
    }

    private static async Task ResizeAsync(WriteableBitmap writeableBitmap, IRandomAccessStream stream) {
        using Stream imageStream = writeableBitmap.PixelBuffer.AsStream();
        var buffer = new byte[imageStream.Length];
        await imageStream.ReadAsync(buffer);
        BitmapEncoder enc = await BitmapEncoder.CreateAsync(BitmapEncoder.JpegEncoderId, stream);
        enc.SetPixelData(
            BitmapPixelFormat.Bgra8,
            BitmapAlphaMode.Premultiplied,
            (uint)writeableBitmap.PixelWidth,
            (uint)writeableBitmap.PixelHeight,
            96, 96, buffer
        );
        // The transform scales the full-size pixels down to 128 by 128 when FlushAsync writes the
        // JPEG into the target stream.
        enc.BitmapTransform.ScaledWidth = 128;
        enc.BitmapTransform.ScaledHeight = 128;
        await enc.FlushAsync();
    }

    private void DeleteImage_Click(object sender, RoutedEventArgs e) {
        BitmapImageSource = null;
        // An empty array rather than null signals that the picture was removed.
        BitmapBuffer = [];
    }
}
