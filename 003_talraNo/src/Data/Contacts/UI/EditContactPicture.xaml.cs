/*
 * Lets the user pick an image file and crop it, then publishes the result through bindable
 * properties. On each activation the control wires the view model's file-picker and crop
 * interactions to a picker and a dialog. It also subscribes to the view model's select and cleanup
 * streams. Selected images fill the image source and byte buffer properties, and cleanup empties
 * them. Any change to the image source also rebuilds PictureState through a property callback, so
 * callers can bind to PictureState alone.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Windows.Graphics.Imaging;
using _talraNo.Controls;
using _talraNo.Data.Util;
using _talraNo.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using ReactiveUI;
using Windows.Storage;
using Windows.Storage.Pickers;
using WinRT.Interop;
using WinUIEx;
using Unit = System.Reactive.Unit;

namespace _talraNo.Data.Contacts.UI;

public sealed partial class EditContactPicture : EditContactPictureReactive
{
    public static readonly DependencyProperty PictureStateProperty =
        DependencyProperty.Register(nameof(PictureState), typeof(UserPictureState), typeof(EditContactPicture),
            new PropertyMetadata(UserPictureState.Default));

    public static readonly DependencyProperty BitmapImageSourceProperty =
        DependencyProperty.Register(nameof(BitmapImageSource), typeof(IDrawableSource), typeof(EditContactPicture),
            new PropertyMetadata(null, (sender, ev) =>
            {
                var editContactPicture = (EditContactPicture)sender;
                // Replaces the whole state on every source change, keeping only the new source and
                // clearing the other fields, so a null source also yields a state with a null
                // drawable.
                editContactPicture.PictureState = new UserPictureState((IDrawableSource)ev.NewValue, string.Empty, null, "");
            }));

    public static readonly DependencyProperty BitmapBufferProperty =
        DependencyProperty.Register(nameof(BitmapBuffer), typeof(byte[]), typeof(EditContactPicture), new PropertyMetadata(null));

    private readonly IDialogManager _dialogManager;

    private readonly ISchedulerProvider _schedulerProvider;

    public EditContactPicture()
    {
        _dialogManager = App.GetService<IDialogManager>();
        _schedulerProvider = App.GetService<ISchedulerProvider>();

        // The view model must exist before activation, since the WhenActivated handlers
        // dereference it.
        ViewModel = App.GetReactiveVm<EditUserPictureVm>();

        InitializeComponent();
        // Handlers go into the activation's disposable set, so they are dropped on deactivation
        // and registered again on the next activation.
        this.WhenActivated(subscriptions =>
        {
            RegisterInteractionHandlers(subscriptions);
            RegisterActionHandlers(subscriptions);
        });
    }

    public UserPictureState PictureState
    {
        get => (UserPictureState)GetValue(PictureStateProperty);
        set => SetValue(PictureStateProperty, value);
    }

    public IDrawableSource BitmapImageSource
    {
        get => (IDrawableSource)GetValue(BitmapImageSourceProperty);
        set => SetValue(BitmapImageSourceProperty, value);
    }

    public byte[] BitmapBuffer
    {
        get => (byte[])GetValue(BitmapBufferProperty);
        set => SetValue(BitmapBufferProperty, value);
    }

    private void RegisterInteractionHandlers(CompositeDisposable subscriptions)
    {
        RegisterFilePickerInteractionHandler(ViewModel.FilePickerInteraction).DisposeWith(subscriptions);
        RegisterImageCropper(ViewModel.CropImageInteraction).DisposeWith(subscriptions);
    }

    private void RegisterActionHandlers(CompositeDisposable subscriptions)
    {
        ViewModel.SelectImage
            .SubscribeOn(_schedulerProvider.Main)
            .Subscribe(result =>
            {
                BitmapImageSource = result.DrawableSource;
                BitmapBuffer = result.BitmapBuffer;
            })
            .DisposeWith(subscriptions);

        ViewModel.Cleanup
            .SubscribeOn(_schedulerProvider.Main)
            .Subscribe(result =>
            {
                BitmapImageSource = null;
                // Cleanup leaves the buffer as an empty array rather than null, unlike the image
                // source.
                BitmapBuffer = [];
            })
            .DisposeWith(subscriptions);
    }

    private IDisposable RegisterImageCropper(IInteraction<StorageFile, CroppedPictureResult> interaction)
    {
        // Builds one crop dialog per requested file and returns the dialog view model's Result as
        // the interaction output. XamlRoot is copied from this control so the dialog opens in the
        // same window.
        return interaction.RegisterDialogInteractionHandler(
            storageFile => new ImageCropperDialog(storageFile) { XamlRoot = XamlRoot },
            dialog => dialog.ViewModel!.Result,
            _dialogManager);
    }

    private IDisposable RegisterFilePickerInteractionHandler(IInteraction<Unit, StorageFile> interaction)
    {
        return interaction.RegisterHandler(interactionContext => SelectImage(interactionContext));
    }

    private static async Task SelectImage(IInteractionContext<Unit, StorageFile> interactionContext)
    {
        var picker = new FileOpenPicker();
        // In a desktop WinUI app a picker needs an owning window handle before it is shown.
        InitializeWithWindow.Initialize(picker, App.MainWindow.GetWindowHandle());

        picker.ViewMode = PickerViewMode.Thumbnail;
        picker.SuggestedStartLocation = PickerLocationId.PicturesLibrary;
        picker.FileTypeFilter.Add(".jpg"); // This is how you filter extensions
        picker.FileTypeFilter.Add(".jpeg");
        picker.FileTypeFilter.Add(".png");
        picker.FileTypeFilter.Add(".webp");
        picker.FileTypeFilter.Add(".gif");

        // PickSingleFileAsync returns null when the user cancels, and that null is passed on as
        // the interaction output.
        var file = await picker.PickSingleFileAsync();
        interactionContext.SetOutput(file);
    }
}
