/*
 * Drives a pick-then-crop flow for a user picture: SelectImage asks the view for a file through
 * FilePickerInteraction, then passes it to CropImageInteraction and emits the crop. The view
 * supplies both interactions' handlers and must register them before the command runs.
 */
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;
using Windows.Storage;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;

namespace _talraNo.Data.Contacts.UI;

public class EditUserPictureVm : BaseReactiveActivatableVm
{
    public EditUserPictureVm(ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        IAsserts asserts)
        : base(schedulerProvider, loggerFactory.Get<EditUserPictureVm>(), asserts)
    {
        this.InitInstanceCounter(this);

        // A null file or null crop result becomes an empty sequence, so a cancelled pick or crop
        // ends the run with no value.
        SelectImage = CreateDisposableCommand<Unit, CroppedPictureResult>(_ =>
            _filePickerInteraction.HandleOn(Unit.Default, schedulerProvider.Main)
                .SwitchMap(selectedFileResult =>
                    selectedFileResult is { } file ? _cropImageInteraction.HandleOn(file, schedulerProvider.Main) : Observable.Empty<CroppedPictureResult>())
                .SwitchMap(croppedResult =>
                     croppedResult is { } result ? Observable.Return(result) : Observable.Empty<CroppedPictureResult>())
                .Take(1)
                .OnErrorComplete(e => Logger.Error(e, "Failed to change image")));

        Cleanup = ReactiveCommand.Create<Unit, Unit>(_ => Unit.Default);
    }

    public ReactiveCommand<Unit, CroppedPictureResult> SelectImage { get; }

    public ReactiveCommand<Unit, Unit> Cleanup { get; }

    public IInteraction<Unit, StorageFile> FilePickerInteraction => _filePickerInteraction;

    private readonly Interaction<Unit, StorageFile> _filePickerInteraction = new();

    public IInteraction<StorageFile, CroppedPictureResult> CropImageInteraction => _cropImageInteraction;

    private readonly Interaction<StorageFile, CroppedPictureResult> _cropImageInteraction = new();
}
