/*
 * View model for the voicemail list. It exposes the items and several commands of a
 * VoicemailListSource, and adds commands that combine file download, navigation, chat creation,
 * clipboard and Explorer actions. While the view is active, SearchText changes are pushed to the
 * source. The source itself is added to the activation's subscriptions. Most commands created here
 * are registered for disposal with the source, so their lifetime follows the source's. Failures
 * inside commands are logged. Only the play and download commands also report errors to the user,
 * through ErrorDisplayingInteraction.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using _talraNo.Data.Chats;
using _talraNo.Data.Core.Clipboard;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.Wrappers;
using _talraNo.Platform;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Voicemail.UI;

public class VoicemailsVM : ReactiveObject, IActivatableViewModel
{
    private readonly VoicemailListSource _voiceMailListItems;
    private readonly Serilog.ILogger _log;
    /// <summary>
    /// The view handles this interaction to show error messages; PlayVoicemail and Download raise
    /// it.
    /// </summary>
    private readonly Interaction<string, Unit> _errorDisplayingInteraction;

    public IInteraction<string, Unit> ErrorDisplayingInteraction => _errorDisplayingInteraction;

    public ReadOnlyObservableCollection<VoicemailListItem> Items => _voiceMailListItems.Items;
    public ViewModelActivator Activator { get; }
    [Reactive] public string? SearchText { get; set; }
    public ICommand MakeCall { get; }
    public ICommand CreateChat { get; }
    public ICommand RemoveVoicemail { get; }
    public ICommand PlayVoicemail { get; }
    public ICommand Download { get; }
    public ICommand ToggleIsHeardStatus { get; }
    public ICommand CopyNumber { get; }
    public ICommand CreateContact { get; }
    public ICommand ViewContact { get; }
    public ICommand SendEmail { get; }
    public ICommand OpenDownloadedFile { get; }

    public VoicemailsVM(
        VoicemailListSource voiceMailListItems,
        IVoicemailFileManager voicemailFileManager,
        ISchedulerProvider schedulerProvider,
        INavigationService navigationService,
        IProfileRegistry profileRegistry,
        ICreateChatService createChatService,
        IExplorerService explorerService)
    {
        Activator = new ViewModelActivator();
        _voiceMailListItems = voiceMailListItems;

        _log = Serilog.Log.ForContext<VoicemailsVM>();

        _errorDisplayingInteraction = new Interaction<string, Unit>();

        this.WhenActivated((CompositeDisposable subscriptions) =>
        {
            // Emits the current value at activation and then every change; WhereNotNull keeps a
            // null search text from reaching the source.
            this.WhenValueChanged(vm => vm.SearchText, true)
                .WhereNotNull()
                .Subscribe(text => voiceMailListItems.SetSearchText(text))
                .DisposeWith(subscriptions);

            voiceMailListItems.DisposeWith(subscriptions);
        });

        MakeCall = _voiceMailListItems.CallVoicemailCommand;

        CreateChat = new DelegateCommand<CreateChatParameters>(commandParameters =>
                createChatService
                    .CreateChat(commandParameters)
                    .OnErrorComplete(e => _log.Error(e, "Failed to create a chat conversation")))
            .DisposeWith(_voiceMailListItems);

        RemoveVoicemail = _voiceMailListItems.RemoveVoicemailCommand;

        PlayVoicemail = new DelegateCommand<int>(id => _voiceMailListItems.Play(id, ErrorDisplayingInteraction));

        Download = new DelegateCommand<VoicemailDownloadRequest>(downloadRequest =>
            voicemailFileManager.RunDownload(downloadRequest)
                .SwitchMap(result =>
                    result.OnFailure(error =>
                    {
                        _log.Error(error, "Failed to download file for {Id} {FileName}", downloadRequest.Id, downloadRequest.FileName);
                        return _errorDisplayingInteraction.HandleOn(error.Message, schedulerProvider.Main);
                    }))
        ).DisposeWith(_voiceMailListItems);

        ToggleIsHeardStatus = _voiceMailListItems.ToggleIsHeardStatusCommand;

        CopyNumber =
            new DeviceClipboard.CopyToClipboardCommand(
                    _voiceMailListItems.WhenAnyValue(x => x.SelectedItem)
                        .Select(item => item?.Number))
                .DisposeWith(_voiceMailListItems);

        CreateContact = new DelegateCommand<(string number, string name)>(numberAndName =>
            navigationService.NavigateToDialer(numberAndName.number, numberAndName.name)
        ).DisposeWith(_voiceMailListItems);

        ViewContact = new DelegateCommand<string>(number =>
            profileRegistry
                .GetActiveProfileStreamGuid()
                .Take(1)
                .SwitchMap(guid =>
                {
                    if (string.IsNullOrEmpty(guid)) return Observable.Return(Unit.Default);

                    return RxExtensions.EmptyFromAction(()
                        => navigationService.NavigateToEditContactPage(guid, number));
                })
                .OnErrorComplete(e => _log.Error(e, "Failed navigate to edit contact"))
        ).DisposeWith(_voiceMailListItems);

        SendEmail = _voiceMailListItems.SendEmailCommand;
        OpenDownloadedFile = new DelegateCommand<string>(path => explorerService.OpenFolderAndSelectFile(path)).DisposeWith(_voiceMailListItems);
    }
}
