/*
 * View model for the voicemail list. It binds the list source's change-set stream into a read-only
 * collection and exposes commands that delegate to the list source, the file manager, the
 * clipboard, the explorer and navigation. It raises interactions so the view can confirm deletions
 * and show errors or transcriptions. While activated, it feeds rate-limited search text into the
 * list source and keeps the binding subscribed; deactivation disposes both subscriptions.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Data.Extensions;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;

namespace _talraNo.Data.Voicemail.UI;

public partial class VoicemailsVM : BaseReactiveActivatableVm
{
    /// <summary>
    /// The view handles this to show an error message; the download and play pipelines wait on its
    /// result.
    /// </summary>
    private readonly Interaction<string, InteractionResult> _errorDisplayingInteraction = new();

    private readonly Interaction<string, InteractionResult> _transcriptionDisplayingInteraction = new();

    /// <summary>
    /// The view answers with an InteractionResult, and deletion happens only when IsConfirmed is
    /// true.
    /// </summary>
    private readonly Interaction<Unit, InteractionResult> _itemDeletionInteraction = new();

    /// <summary>
    /// Filled by Bind in the constructor, but it updates only while the bound stream is subscribed,
    /// which happens inside WhenActivated.
    /// </summary>
    private readonly ReadOnlyObservableCollection<VoicemailListItem> _items;

    public IInteraction<string, InteractionResult> ErrorDisplayingInteraction => _errorDisplayingInteraction;

    public IInteraction<string, InteractionResult> TranscriptionDisplayingInteraction =>
        _transcriptionDisplayingInteraction;

    public IInteraction<Unit, InteractionResult> ItemDeletionInteraction => _itemDeletionInteraction;

    public ReadOnlyObservableCollection<VoicemailListItem> Items => _items;

    public ExtensionActionsVm ExtensionActionsVm { get; }

    /// <summary>
    /// The Reactive attribute raises change notifications, which WhenValueChanged observes to drive
    /// the search.
    /// </summary>
    [Reactive] public string? SearchText { get; set; }

    public ICommand RemoveVoicemail { get; }

    public ICommand PlayVoicemail { get; }

    public ICommand Download { get; }

    public ICommand ToggleIsHeardStatus { get; }

    public ICommand CopyNumber { get; }

    public ICommand CreateContact { get; }

    public ICommand ViewContact { get; }

    public ICommand OpenDownloadedFile { get; }

    public ICommand ShowTranscription { get; }

    public ICommand LoadMore { get; }

    public VoicemailsVM(
        ISchedulerProvider schedulerProvider,
        IProfileRegistry profileRegistry,
        INavigationService navigationService,
        VoicemailListSource voicemailListSource,
        IVoicemailFileManager voicemailFileManager,
        IExplorerService explorerService,
        IClipboard clipboard,
        ILoggerFactory loggerFactory,
        IAsserts asserts,
        ExtensionActionsVm extensionActionsVm
    ) : base(schedulerProvider, loggerFactory.Get<VoicemailsVM>(), asserts)
    {
        ExtensionActionsVm = extensionActionsVm;

        RemoveVoicemail = ReactiveCommand.CreateFromObservable<int, Unit>(ObserveDelete);

        PlayVoicemail = ReactiveCommand.CreateFromObservable<int, Unit>(ObservePlay);

        Download = ReactiveCommand.CreateFromObservable<VoicemailDownloadRequest, Unit>(ObserveDownload);

        // The parameters go straight to the list source, which owns the heard/unheard state.
        ToggleIsHeardStatus = ReactiveCommand.CreateFromObservable<VoicemailToggleParameters, Unit>(voicemailListSource.ToggleIsHeardStatus);

        CopyNumber = ReactiveCommand.CreateFromTask<string>(clipboard.SetTextAsync);

        CreateContact = ReactiveCommand.CreateFromObservable<string, Unit>(ObserveCreateContact);

        // Uses the same handler as CreateContact, so both open the edit contact page for the
        // number.
        ViewContact = ReactiveCommand.CreateFromObservable<string, Unit>(ObserveCreateContact);

        OpenDownloadedFile =
            ReactiveCommand.CreateFromObservable<VoicemailListItem, Unit>(ObserveOpenDownloadedFile);

        // The transcription text goes to the view on the main scheduler, and the view's
        // InteractionResult becomes the command's output.
        ShowTranscription = ReactiveCommand.CreateFromObservable<string, InteractionResult>(transcription =>
            _transcriptionDisplayingInteraction.HandleOn(transcription, schedulerProvider.Main));

        LoadMore = ReactiveCommand.Create(voicemailListSource.LoadMore);

        // Bind only wires the pipeline; items reach _items once this stream is subscribed on
        // activation.
        var voicemailChangeSetStream = voicemailListSource.VoicemailStream.Bind(out _items);

        // The search pipeline emits the current value on activation, drops null, skips repeated
        // text and waits on a 300 ms throttle on the main scheduler before calling SetSearchText.
        this.WhenActivated((CompositeDisposable subscriptions) =>
        {
            // Use vm's search text as input for the Voicemails' rx source search text input
            this.WhenValueChanged(vm => vm.SearchText, true)
                .WhereNotNull()
                .DistinctUntilChanged()
                .Throttle(TimeSpan.FromMilliseconds(300), schedulerProvider.Main, true)
                .Subscribe(voicemailListSource.SetSearchText)
                .DisposeWith(subscriptions);

            // Keep the bindings alive while this vm is active
            voicemailChangeSetStream
                .Subscribe(
                    _ => { },
                    e => Logger.Error(e, "Items stream failed")
                )
                .DisposeWith(subscriptions);
        });

        // Asks the view for confirmation on the main scheduler, then switches to the delete call.
        // A logged error completes the stream, so the command keeps working afterwards.
        IObservable<Unit> ObserveDelete(int id) => _itemDeletionInteraction
            .HandleOn(Unit.Default, schedulerProvider.Main)
            .SwitchMap(interactionResult =>
            {
                // For example, a result with IsConfirmed false emits a single Unit and deletes
                // nothing.
                return interactionResult switch
                {
                    { IsConfirmed: true } => voicemailListSource.Delete(id),
                    _ => Observable.Return(Unit.Default)
                };
            })
            .OnErrorComplete(e => Logger.Error(e, "Failed to delete Voicemail"));

        // Resolves the public storage folder for the item's profile, then asks the explorer to
        // select the file there. Failures at either step are only logged, and the output is always
        // mapped to Unit.
        IObservable<Unit> ObserveOpenDownloadedFile(VoicemailListItem item) => voicemailFileManager
            .GetPublicStorageFolderPath(item.ProfileGuid)
            .Do(downloadedFileInfoResult =>
            {
                downloadedFileInfoResult
                    .OnFailure(ex => Logger.Error(ex, "Failed to get the voicemails' public folder path."))
                    .OnSuccess(folderPath =>
                    {
                        explorerService
                            .OpenFolderAndSelectFile(folderPath, item.FileName)
                            .OnFailure(ex => Logger.Error(ex, "Failed to reveal the voicemail's file in the explorer."));
                    });
            })
            .SelectUnit();

        // Uses only the first active profile guid. A null or empty guid ends with one Unit and no
        // navigation; errors are logged and then complete the stream.
        IObservable<Unit> ObserveCreateContact(string number) => profileRegistry.GetActiveProfileGuidStream()
            .Take(1)
            .SwitchMap(guid =>
            {
                if (string.IsNullOrEmpty(guid))
                {
                    return Observable.Return(Unit.Default);
                }

                return RxExtensions.EmptyFromAction(() => navigationService.NavigateToEditContactPage(guid, number));
            })
            .OnErrorComplete(e => Logger.Error(e, "Failed navigate to edit contact"));

        // The error interaction is handed to the list source so that playback failures can be
        // shown to the user from there.
        IObservable<Unit> ObservePlay(int id) => voicemailListSource.Play(id, ErrorDisplayingInteraction);

        // On a failed download the error is logged with the request's id and file name, and its
        // message is shown through the error interaction.
        IObservable<Unit> ObserveDownload(VoicemailDownloadRequest downloadRequest)
        {
            return voicemailFileManager
                .RunDownload(downloadRequest)
                .SwitchMap(result =>
                {
                    return result.OnFailure(
                        error =>
                        {
                            Logger.Error(
                                error,
                                "Failed to download file for {Id} {FileName}",
                                downloadRequest.Id,
                                downloadRequest.FileName
                            );

                            // The command does not finish until the view has handled the error
                            // message.
                            return _errorDisplayingInteraction
                                .HandleOn(error.Message, schedulerProvider.Main)
                                .SelectUnit();
                        }
                    );
                });
        }
    }
}
