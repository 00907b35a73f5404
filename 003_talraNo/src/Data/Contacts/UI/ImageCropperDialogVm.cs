using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices.WindowsRuntime;
using _talraNo.Controls;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using DynamicData.Binding;
using Microsoft.UI.Xaml.Media.Imaging;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Windows.Graphics.Imaging;
using Windows.Storage.Streams;

namespace _talraNo.Data.Contacts.UI;

/// <summary>
/// Lets the user crop a contact photo and returns it as a 128x128 JPEG with a drawable preview.
/// </summary>
public class ImageCropperDialogVm : BaseReactiveActivatableVm
{
  private readonly ILocalizationService _localizationService;
  /// <summary>
  /// Holds the latest error, so ErrorText gets the last error even if it is subscribed after
  /// activation.
  /// </summary>
  private readonly ReplaySubject<string> _errorStream = new(1);

  private readonly Interaction<IRandomAccessStream, IRandomAccessStream> _imageStreamInteraction = new();
  public IInteraction<IRandomAccessStream, IRandomAccessStream> ImageStreamInteraction => _imageStreamInteraction;


  public CroppedPictureResult? Result { get; set; }

  [ObservableAsProperty]
  public bool CanSave { get; }

  [Reactive]
  public bool InProgress { get; set; }

  [ObservableAsProperty]
  public string? ErrorText { get; }

  public ImageCropperDialogVm(
    ISchedulerProvider schedulerProvider,
    ILoggerFactory loggerFactory,
    ILocalizationService localizationService,
    IAsserts asserts)
    : base(schedulerProvider, loggerFactory.Get<ImageCropperDialogVm>(), asserts)
  {
    this.InitInstanceCounter(this);

    _localizationService = localizationService;

    var errorMainStream = _errorStream.ObserveOn(SchedulerProvider.Main);

    this.WhenActivated(subscriptions =>
    {
      // CanSave starts false, follows the inverse of InProgress, and turns false again whenever an
      // error arrives.
      Observable
        .Merge(
          this.WhenValueChanged(vm => vm.InProgress).Select(x => !x),
          errorMainStream.Select(x => false))
        .ToPropertyEx(this, vm => vm.CanSave, initialValue: false);

      errorMainStream
        .ToPropertySollavex(this, vm => vm.ErrorText)
        .DisposeWith(subscriptions);
    });
  }

  public void OnError(Exception exception) =>
    _errorStream.OnNext(_localizationService.GetErrorText(exception));

  public async Task<CroppedPictureResult> GetCroppedPictureAsync()
  {
    // Using disposes the in-memory stream when the sequence ends. Take(1) completes after the
    // first result.
    return await Observable
      .Using(() => new InMemoryRandomAccessStream(), OnCroppedPicture)
      .Take(1);
  }

  private IObservable<CroppedPictureResult> OnCroppedPicture(InMemoryRandomAccessStream cropperStream)
  {
    // The view handles the interaction on the main scheduler and writes the cropped image into
    // cropperStream, which is then decoded.
    return _imageStreamInteraction
      .HandleOn(cropperStream, SchedulerProvider.Main)
      .SwitchMap(accessStream => GetCroppedPictureResultTuple(cropperStream, SchedulerProvider.Main))
      .OnErrorComplete(e =>
      {
        OnError(e);
        Logger.Error(e, "Failed to cut an image");
      });
  }

  private static IObservable<CroppedPictureResult> GetCroppedPictureResultTuple(
    IRandomAccessStream cropperStream,
    IScheduler scheduler)
  {
    return Observable.FromAsync(async () =>
      {
        // The first decode is needed to learn the pixel size for the WriteableBitmap.
        var bitmapImage = await GetBitmapImageAsync(cropperStream);
        var writableBitmap = await GetWritableBitImageAsync(cropperStream, bitmapImage);

        var scaleRandomImageStream = new InMemoryRandomAccessStream();
        try
        {
          await ResizeAsync(writableBitmap, scaleRandomImageStream);

          var resultBitmapImage = await GetBitmapImageAsync(scaleRandomImageStream);

          return new CroppedPictureResult(new IDrawableSource.Drawable(resultBitmapImage),
            ReadFully(scaleRandomImageStream.AsStream()));
        }
        finally
        {
          scaleRandomImageStream.Dispose();
        }
      }, scheduler
    );
  }

  private static byte[] ReadFully(Stream input)
  {
    // Rewinds because the encoder leaves the position at the end of the written JPEG.
    input.Seek(0, SeekOrigin.Begin);
    using var ms = new MemoryStream();
    input.CopyTo(ms);
    return ms.ToArray();
  }

  private static async Task<BitmapImage> GetBitmapImageAsync(IRandomAccessStream stream)
  {
    var bitmapImage = new BitmapImage();
    // Rewinds because an earlier read or write may have moved the position.
    stream.Seek(0);
    await bitmapImage.SetSourceAsync(stream);
    return bitmapImage;
  }

  private static async Task<WriteableBitmap> GetWritableBitImageAsync(
    IRandomAccessStream stream,
    BitmapImage bitmapImage)
  {
    var writeableBitmap = new WriteableBitmap(bitmapImage.PixelWidth, bitmapImage.PixelWidth);
    stream.Seek(0);
    await writeableBitmap.SetSourceAsync(stream);
    return writeableBitmap;
  }

  private static async Task ResizeAsync(WriteableBitmap writeableBitmap, IRandomAccessStream stream)
  {
    // The pixel buffer holds BGRA8 premultiplied data, which matches the format passed to
    // SetPixelData.
    var resultStreamCapture = writeableBitmap.PixelBuffer.AsStream();
    using var ignoreDispose = resultStreamCapture;
    var bytes = new byte[resultStreamCapture.Length];
    await resultStreamCapture.ReadExactlyAsync(bytes).ConfigureAwait(false);

    var encoder = await BitmapEncoder.CreateAsync(BitmapEncoder.JpegEncoderId, stream);

    encoder.SetPixelData(BitmapPixelFormat.Bgra8, BitmapAlphaMode.Premultiplied,
      (uint)writeableBitmap.PixelWidth, (uint)writeableBitmap.PixelHeight, 96d,
      96d,
      bytes);

    // The output is always 128x128, whatever the source aspect ratio.
    encoder.BitmapTransform.ScaledWidth = 128;
    encoder.BitmapTransform.ScaledHeight = 128;

    await encoder.FlushAsync();
  }
}
