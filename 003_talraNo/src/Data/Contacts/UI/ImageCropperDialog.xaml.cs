/*
 * Loads a picked image file into a cropper dialog and hands back the cropped picture. While
 * active, it keeps the view model busy until loading ends and answers its image-stream requests.
 * The primary button holds the dialog open until the result is fetched.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using CommunityToolkit.WinUI.Controls;
using Microsoft.UI.Xaml.Controls;
using Windows.Storage;
using _talraNo.Controls;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Contacts.UI;

public class ReactiveImageCropperDialog() : ReactiveContentDialog<ImageCropperDialogVm>(null!);

public sealed partial class ImageCropperDialog : ReactiveImageCropperDialog
{
    public ImageCropperDialog(StorageFile storageFile)
    {
        InitializeComponent();
        ArgumentNullException.ThrowIfNull(storageFile);
        var schedulerProvider = App.GetService<ISchedulerProvider>();
        this.InitInstanceCounter(this);
        
        WhenActivated(subscription =>
        {
            IDisposable SetupCover()
            {
                var whenImageLoaded = Observable.FromAsync(async _ => await ImageCropper.LoadImageFromFile(storageFile), schedulerProvider.Main).Select(_ => false)
                    .OnErrorReturnItem(false, e =>
                    {
                        ViewModel.OnError(e);
                        ViewModel.Logger.Error(e, "Failed to load image");
                    });
                // InProgress is true until loading ends; a failed load also yields false after
                // being reported, so the busy cover never stays up.
                var inProgress = whenImageLoaded.StartWith(true);
                return inProgress.BindToSollavex(ViewModel, vm => vm.InProgress);
            }

            SetupCover().DisposeWith(subscription);
                
            ViewModel.ImageStreamInteraction.RegisterHandler(async context =>
            {
                // Writes the crop as JPEG into the supplied stream and returns that same stream as
                // the output.
                await ImageCropper.SaveAsync(context.Input, BitmapFileFormat.Jpeg, false);
                context.SetOutput(context.Input);
            }).DisposeWith(subscription);
        });
    }

    private async void ReactiveImageCropperDialog_Closing(ContentDialog sender, ContentDialogClosingEventArgs args)
    {
        if (args.Result == ContentDialogResult.Primary)
        {
            try
            {
                IsPrimaryButtonEnabled = false;
                // Cancelling keeps the dialog open while the crop is taken, and the disabled
                // button blocks a second press meanwhile.
                args.Cancel = true;
                ViewModel.Result = await ViewModel.GetCroppedPictureAsync();
            }
            catch (Exception e)
            {
                ViewModel.Logger.Error(e, "Failed to take cropped image");
                ViewModel.OnError(e);
            }

            // Runs whether or not taking the crop failed, so a primary press always ends with the
            // dialog hidden.
            Hide();
        }
    }
}
