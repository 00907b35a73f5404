/*
 * View model for the chat-creation page. It lists contacts from a shared contact source, filters
 * them by the typed search text and turns a chosen contact, a set of contacts or a typed number
 * into a step of the chat wizard. Almost every pipeline starts from _argsStream, which SetArgs
 * feeds. The chat type in the latest args decides how numbers are shown, which search context goes
 * to the contact source, whether only one item may be picked and whether a "send to" link appears.
 * Failed navigation is logged, reported through ErrorMessageStream and ends the command without an
 * error.
 */
#nullable enable
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using _talraNo.Controls;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Dialogs;
using _talraNo.Data.Shell.Navigation.SharedViewModels;
using _talraNo.Data.Util;
using _talraNo.UI;
using DynamicData;
using DynamicData.Aggregation;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;
using Unit = System.Reactive.Unit;

namespace _talraNo.Data.Chats.UI;

public partial class ChatCreatePageVm : ReactiveObject, IActivatableViewModel
{
    private readonly ILogger _log;
    private readonly ILocalizationService _localizationService;
    private readonly IAsserts _asserts;
    private readonly IChatServiceWizard _chatServiceWizard;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly INavigationService _navigationService;
    private readonly IGlobalDialogsVm _globalDialogsVm;
    private readonly Subject<string> _errorMessageSubject = new();
    /// <summary>
    /// Replaying the last args matters because pipelines subscribe later: on activation, and on
    /// every command run through Take(1). A command run before the first SetArgs waits until args
    /// arrive.
    /// </summary>
    private readonly ReplaySubject<ChatCreatePageArgs> _argsStream = new(1);
    private readonly SelectionTracker<ContactListItem, string, Contact> _selectionTracker;
    private readonly ReadOnlyObservableCollection<ContactListItem> _items;

    public ChatCreatePageVm(
        INavigationService navigationService,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory,
        ILocalizationService localizationService,
        IChatServiceWizard chatServiceWizard,
        IAsserts asserts,
        ISharedVmStorage sharedVmStorage,
        IGlobalDialogsVm globalDialogsVm,
        ContactListItemFactory contactListItemFactory,
        ContactListSource contactListSource)
    {
        _log = loggerFactory.Get<ChatCreatePageVm>();
        _localizationService = localizationService;
        _chatServiceWizard = chatServiceWizard;
        _schedulerProvider = schedulerProvider;
        _navigationService = navigationService;
        _asserts = asserts;
        _globalDialogsVm = globalDialogsVm;
        // The tracker comes from the ParticipantsWizardVm held in shared storage, so this page
        // reads the selection that view model keeps.
        _selectionTracker = sharedVmStorage.Get<ParticipantsWizardVm>().SelectionTracker;

        // For each new args, Switch drops the previous transformed list and builds a new one over
        // the same contacts. DisposeMany disposes items as they leave the list. In Bind, 30 is the
        // reset threshold: a change set larger than that refreshes the collection in one reset.
        var contactChangeSetStream =
            _argsStream
                .Select(chatArgs =>
                    contactListSource.ContactsStream.Transform(contact =>
                    {
                        // Provider chats show each contact's SMS number through the localized
                        // selector; every other chat type uses the default selector.
                        Func<Contact, SelectedDisplayNumber> numberSelector =
                            chatArgs.CreateChatType == CreateChatType.Provider
                                ? number => ContactListItem.SmsNumberSelector(number, _localizationService)
                                : ContactListItem.DefaultNumberSelector;
                        return contactListItemFactory.Create(contact, numberSelector, _selectionTracker);
                    }))
                .Switch()
                .DisposeMany()
                .ObserveOn(schedulerProvider.Main)
                .Bind(out _items, 30);

        // _items is filled only while this subscription is alive, that is, between activation and
        // deactivation.
        this.WhenActivated(subscriptions =>
        {
            contactChangeSetStream.Subscribe(
                _ => { },
                e => _log.Error(e, "Items stream failed"))
                .DisposeWith(subscriptions);

            // Text reaches the contact source only after typing pauses for 300 ms. New args
            // restart the search with the matching SMS or extension context, and each text is
            // copied into that context's Search field.
            _argsStream.Select(x => x.CreateChatType)
                .Select(chatType => chatType == CreateChatType.Provider
                    ? ContactListContext.SmsChatContext()
                    : ContactListContext.ExtChatContext())
                .SwitchMap(searchContext =>
                    this.WhenValueChanged(vm => vm.SearchText)
                        .Throttle(TimeSpan.FromMilliseconds(300), schedulerProvider.Single, false)
                        .WhereNotNull()
                        .Select(searchText => searchContext with { Search = searchText }))
                .Subscribe(
                    contactListSource.SetContext,
                    e => _log.Error(e, "Context stream failed"))
                .DisposeWith(subscriptions);

            // SingleItem is false until args arrive. It becomes true for ExtToExt and Provider
            // chats.
            _argsStream.Select(x => x.CreateChatType)
                .Select(x => x is CreateChatType.ExtToExt or CreateChatType.Provider)
                .StartWith(false)
                .ToPropertyEx(this, vm => vm.SingleItem)
                .DisposeWith(subscriptions);

            // Only Provider args start this pipeline, so for other chat types the link keeps its
            // initial empty string. An empty search also gives an empty link. Any other text, say
            // "123", is formatted into the localized "t_SendTo/Text" string.
            _argsStream.Select(x => x.CreateChatType)
                .Where(chatType => chatType == CreateChatType.Provider)
                .SwitchMap(_ => this.WhenValueChanged(vm => vm.SearchText))
                .Select(search => string.IsNullOrEmpty(search)
                    ? string.Empty
                    : localizationService.GetString("t_SendTo/Text", search))
                .ObserveOn(schedulerProvider.Main)
                .ToPropertyEx(this, vm => vm.SendToNumberLink)
                .DisposeWith(subscriptions);

            // When the wizard reports an exit for the current profile, the app returns to the chat
            // list.
            _argsStream
                .SwitchMap(args => chatServiceWizard.ExitWizardStream(args.ProfileGuid))
                .ObserveOn(schedulerProvider.Main)
                .Subscribe(_ => { navigationService.NavigateToChatListPage(false); })
                .DisposeWith(subscriptions);
        });

        NavigateWithManyContacts = ReactiveCommand.CreateFromObservable(
            () =>
            {
                // The selection is copied when the command runs. Exactly one contact takes the
                // single-chat path; two or more go to the group path. The command can run only
                // while at least one item is selected.
                var selectedItems = _selectionTracker.SelectedItems.Items.ToReadOnlyList();
                return selectedItems.Count == 1
                    ? NavigateToSingleChat(selectedItems[0])
                    : NavigateToGroupChat(selectedItems);
            },
            _selectionTracker.SelectedItems.Connect().Count().Select(totalCount => totalCount >= 1));

        // Runs with the contact passed in as its parameter and ignores the tracker's selection.
        NavigateWithSignleContact =
            ReactiveCommand.CreateFromObservable<Contact, Unit>(NavigateToSingleChat);

        // Asks the contact source for its next page.
        LoadMore = ReactiveCommand.Create(contactListSource.NextPage);

        // Reads the current args once. An empty ProfileGuid makes the command finish without
        // navigating. SearchText is read when the command runs, not when it was created. The
        // confirmation dialog returns the cleaned number, which is then used to pick a provider.
        NavigateBySearchNumber = ReactiveCommand.CreateFromObservable(
            () => _argsStream
                .Take(1)
                .Select(x => x.ProfileGuid)
                .Where(x => !string.IsNullOrEmpty(x))
                .SwitchMap(profileGuid =>
                    _globalDialogsVm
                        .ShowSmsConfirmationDialogAndSanitizeInputNumber(SearchText)
                        .SwitchMap(validNumber => chatServiceWizard.SelectProvider(profileGuid, validNumber)))
                .ObserveOn(schedulerProvider.Main)
                .Do(navigationService.NavigateInChatWizzard)
                .Do(_ => asserts.AssertMainThread())
                .OnErrorComplete(ex =>
                    {
                        // Errors are shown to the user through ErrorMessageStream and also logged;
                        // the command ends without an error, as NavigateInWizard's do.
                        ExceptionDispatchHelper.NotifyOnChatCreationException(ex, _errorMessageSubject, _localizationService, _asserts);
                        _log.Error(ex, "Failed to navigate by search number");
                    }));
    }

    /// <summary>
    /// Args can be set again at any time; every switching pipeline then moves to the new args.
    /// </summary>
    public void SetArgs(ChatCreatePageArgs value) => _argsStream.OnNext(value);

    /// <summary>
    /// An extension chat opens at once. For an SMS chat a contact with one SMS number goes on to
    /// the provider selection with that number, one with several to the number selection first.
    /// </summary>
    private IObservable<Unit> NavigateToSingleChat(Contact contact) =>
        NavigateInWizard(_argsStream.Take(1).SwitchMap(args =>
        {
            // Any chat type other than Provider opens the extension chat for the contact's
            // extension.
            if (args.CreateChatType != CreateChatType.Provider)
                return _chatServiceWizard.SelectExt(args.ProfileGuid, contact.ExtensionInfo.ToChatParty());

            // With one SMS number, the user confirms it and the cleaned number selects a provider.
            // With any other count, zero included, the whole list goes to SelectProvider.
            var numbers = contact.GetSmsCommunicationItems();
            return numbers.Count == 1
                ? _globalDialogsVm.ShowSmsConfirmationDialogAndSanitizeInputNumber(numbers[0].Value)
                    .SwitchMap(validNumber => _chatServiceWizard.SelectProvider(args.ProfileGuid, validNumber))
                : _chatServiceWizard.SelectProvider(args.ProfileGuid, numbers);
        }));

    /// <summary>
    /// Several contacts lead to the page that names the group chat.
    /// </summary>
    private IObservable<Unit> NavigateToGroupChat(IReadOnlyList<Contact> contacts) =>
        NavigateInWizard(Observable.Defer(() => _chatServiceWizard.SelectExt(contacts)));

    /// <summary>
    /// Navigation runs on the main scheduler. An error becomes completion, so the calling command
    /// sees a normal end and can run again.
    /// </summary>
    private IObservable<Unit> NavigateInWizard(IObservable<IChatNavigation> wizardStep) =>
        wizardStep
            .ObserveOn(_schedulerProvider.Main)
            .Do(_navigationService.NavigateInChatWizzard)
            .Select(_ => Unit.Default)
            .OnErrorComplete(ex =>
            {
                ExceptionDispatchHelper.NotifyOnChatCreationException(ex, _errorMessageSubject, _localizationService, _asserts);
                _log.Error(ex, "Failed to create a chat");
            });

    public ViewModelActivator Activator { get; } = new();

    [Reactive]
    public string SearchText { get; set; } = string.Empty;

    [ObservableAsProperty]
    public string SendToNumberLink { get; } = string.Empty;

    /// <summary>
    /// Empty until the page is activated and args are set.
    /// </summary>
    public ReadOnlyObservableCollection<ContactListItem> Items => _items;
    public ICommand LoadMore { get; }
    public ICommand NavigateWithManyContacts { get; }
    public ICommand NavigateWithSignleContact { get; }
    public ICommand NavigateBySearchNumber { get; }

    [ObservableAsProperty]
    public bool SingleItem { get; }

    [ObservableAsProperty]
    public ContactListContext SearchContext { get; }

    [ObservableAsProperty]
    public bool IsNavigationButtonVisible { get; } = true;

    /// <summary>
    /// Backed by a plain Subject, so a message sent while nothing is subscribed is lost.
    /// </summary>
    public IObservable<string> ErrorMessageStream => _errorMessageSubject;
}
