/*
 * Shows one contact and keeps it current: OnContact pushes a contact into a one-slot replay
 * subject, and a shared stream follows that contact's server updates, always starting with the
 * contact as given. The commands are built once in the constructor and read that shared stream or
 * the view model's current properties. The displayed properties are bound only while the view
 * model is active; they are all derived from the shared stream and are released together when it
 * deactivates. Until a contact has been pushed, the properties keep their defaults and the
 * commands that depend on the contact stay disabled.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using _talraNo.Controls;
using _talraNo.Data.Chats;
using _talraNo.Data.Dialer;
using _talraNo.Data.Extensions;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Shared;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Util.ReactiveUI;
using _talraNo.Platform;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Contacts.UI;

/// <summary>
/// One contact's card: its name, picture, type and numbers, kept up to date from the server, with
/// call, voicemail, chat (or SMS) and e-mail actions, copy of a number or address, and edit where the contact may be changed. A colleague's
/// card also sets their status and opens their forwarding rules where the user's group permissions allow.
/// </summary>
public class ContactPageVm : BaseReactiveActivatableVm
{
    /// <summary>
    /// Holds only the latest contact, so a subscription made on a later activation still gets the
    /// contact that was pushed before it.
    /// </summary>
    private readonly ReplaySubject<Contact> _contactStream = new(1);

    public ContactPageVm(IContactService contactService, IUserPictureService userPictureService, INameFormatService nameFormatService,
        IDialerModel dialerModel, ICreateChatService createChatService, IAppLauncher appLauncher, IClipboard clipboard, INavigationService navigationService,
        ExtensionControlVm extensionControlVm, ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory, IAsserts asserts)
        : base(schedulerProvider, loggerFactory.Get<ContactPageVm>(), asserts)
    {
        this.InitInstanceCounter(this);
        ExtensionControlVm = extensionControlVm;

        // Each new contact switches to that contact's update stream and drops the previous one. A
        // failing update stream is logged and completed rather than failed, so the last good value
        // stays on screen. Replay(1).RefCount shares one subscription among the commands and
        // properties, and lets each new subscriber see the latest contact at once.
        var contactStream = _contactStream
            .Select(contact => contactService.ContactUpdateStream(contact, false)
                .OnErrorComplete(e => Logger.Error(e, "Failed to follow contact {Id}", contact.Id))
                .StartWith(contact))
            .Switch()
            .Replay(1)
            .RefCount();

        // Reads the current DisplayName property when the command runs, so the name shown on the
        // card is the name passed with the call; it is enabled while the dialer reports that calls
        // can be made.
        CallCommand = ReactiveCommand.Create<string>(number => dialerModel.MakeCall(number, DisplayName), dialerModel.CanMakeCallsStream);
        // Enabled only while the followed contact has voicemail enabled; a missing display name is
        // passed as an empty string.
        VoicemailCallCommand = ReactiveCommand.Create<string>(number => dialerModel.MakeVoicemailCall(number, DisplayName ?? string.Empty),
            contactStream.Select(contact => contact.IsVoicemailEnabled));
        // A failure to open the mail client is logged and swallowed, so the command itself never
        // faults.
        SendEmailCommand = ReactiveCommand.CreateFromTask<string>(async email =>
        {
            try
            {
                await appLauncher.LaunchEmailClientAsync(email);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to launch email client");
            }
        });
        CopyCommand = ReactiveCommand.CreateFromTask<string>(clipboard.SetTextAsync);
        // An extension is chatted with internally; any other contact by SMS to its first SMS number.
        var chatStream = contactStream.Select(contact => contact.ExtensionInfo is { } ext
                ? new CreateChatParameters(contact.ProfileGuid, ext.ToChatParty(), CommunicationType.Extension)
                : contact.GetSmsCommunicationItems().FirstOrDefault() is { } sms
                    ? new CreateChatParameters(contact.ProfileGuid, new ChatParty(sms.Value), sms.Type)
                    : null)
            .Replay(1)
            .RefCount();
        // Take(1) uses the chat parameters current at the moment the command runs. Creation errors
        // are logged and end the run without faulting the command. The command stays disabled
        // while the contact has neither extension info nor an SMS number, because chatStream then
        // yields null.
        StartChat = ReactiveCommand.CreateFromObservable(() => chatStream.Take(1).SelectMany(createChatService.CreateChat)
                .OnErrorComplete(e => Logger.Error(e, "Failed to create a chat")),
            chatStream.Select(parameters => parameters != null));
        // Opens the editor for the Contact property as bound at that moment; enabled for both Add
        // and Modify, and disabled only for ReadOnly.
        EditCommand = ReactiveCommand.Create(() => navigationService.NavigateToEditContactPage(Contact),
            this.WhenAnyValue(vm => vm.EditMode).Select(mode => mode != EditMode.ReadOnly));

        this.CoActivate(ExtensionControlVm);
        // Everything inside is subscribed on activation and disposed on deactivation, so the
        // properties stop following the contact while the page is inactive.
        this.WhenActivated(subscriptions =>
        {
            // For each contact, switches to the extension control's parameters for that contact
            // and shares them among the four properties below.
            var extensionControlStream = contactStream.SwitchMap(ExtensionControlVm.ParamsForContactStream).Replay(1).RefCount();
            extensionControlStream.Select(p => p.CanSetStatus).ToPropertyEx(this, vm => vm.CanSetStatus).DisposeWith(subscriptions);
            extensionControlStream.Select(p => p.CanEditFwProfiles).ToPropertyEx(this, vm => vm.CanChangeFwRules).DisposeWith(subscriptions);
            extensionControlStream.Select(p => p.Args).ToPropertyEx(this, vm => vm.SetStatusArgs).DisposeWith(subscriptions);
            extensionControlStream.Select(p => p.EditArgs).ToPropertyEx(this, vm => vm.EditFwProfilesArgs).DisposeWith(subscriptions);
            contactStream.ToPropertyEx(this, vm => vm.Contact).DisposeWith(subscriptions);
            contactStream.Select(c => c.Title).ToPropertyEx(this, vm => vm.Title).DisposeWith(subscriptions);
            contactStream.Select(c => c.Department).ToPropertyEx(this, vm => vm.Department).DisposeWith(subscriptions);
            contactStream.Select(c => c.Company).ToPropertyEx(this, vm => vm.Company).DisposeWith(subscriptions);
            contactStream.Select(c => c.CrmContactData).ToPropertyEx(this, vm => vm.CrmDataUri).DisposeWith(subscriptions);
            // The shown number is whichever one the contact list's default selector picks for this
            // contact.
            contactStream.Select(c => ContactListItem.DefaultNumberSelector(c).Number).ToPropertyEx(this, vm => vm.Number).DisposeWith(subscriptions);
            // Null when the contact has no e-mail item, because FirstOrDefault then returns null
            // and ?. propagates it.
            contactStream.Select(c => c.CommunicationItems.FirstOrDefault(ci => ci.Type == CommunicationType.Email)?.Value)
                .ToPropertyEx(this, vm => vm.Email).DisposeWith(subscriptions);
            // True exactly when chatStream picks an internal chat, so the label follows the same
            // rule as StartChat.
            contactStream.Select(c => c.ExtensionInfo != null).ToPropertyEx(this, vm => vm.ChatLabel).DisposeWith(subscriptions);
            // Marks each communication item that also appears, by type, among the contact's chat
            // items, so the view can offer chat on just those entries.
            contactStream.Select(c =>
                {
                    var chatItems = ChatContextCommunicationSource.Create(c, false).ChatCommuncationItems;
                    return c.CommunicationItems.Select(ci => new ContactCommunicationItem(ci, chatItems.Any(chat => chat.Type == ci.Type))).ToReadOnlyList();
                })
                .ToPropertyEx(this, vm => vm.CommunicationItems).DisposeWith(subscriptions);
            // Re-formats the name whenever the profile's family-name-first setting changes, not
            // only when the contact changes.
            contactStream.SwitchMap(c => nameFormatService.CreateIsFamilyFirstStream(c.ProfileGuid).Select(familyFirst => c.GetDisplayName(familyFirst, true)))
                .ToPropertyEx(this, vm => vm.DisplayName).DisposeWith(subscriptions);
            contactStream.SwitchMap(c => userPictureService.GetForContact(c.ProfileGuid, c))
                .ToPropertyEx(this, vm => vm.UserPicture).DisposeWith(subscriptions);
            // The label is shared by two properties; the label is hidden both when it is null and
            // when it is empty.
            var labelStream = contactStream.SwitchMap(contactService.GetContactTypeLabel).Replay(1).RefCount();
            labelStream.ToPropertyEx(this, vm => vm.ContactTypeLabel).DisposeWith(subscriptions);
            labelStream.Select(label => !string.IsNullOrEmpty(label)).ToPropertyEx(this, vm => vm.IsTypeLabelVisible).DisposeWith(subscriptions);
            // A contact not saved yet can be added; a saved one edited where the user may change it.
            contactStream.SwitchMap(c => contactService.CanModifyCompanyPhonebookStream(c.ProfileGuid)
                    .Select(canModifyCompany => !c.Exists ? EditMode.Add : c.CanModify(canModifyCompany) ? EditMode.Modify : EditMode.ReadOnly))
                .ToPropertyEx(this, vm => vm.EditMode).DisposeWith(subscriptions);
        });
    }

    /// <summary>
    /// Nothing is shown until this is called; each later call replaces the contact being followed
    /// and its server updates.
    /// </summary>
    public void OnContact(Contact contact)
    {
        _contactStream.OnNext(contact);
    }

    [ObservableAsProperty] public Contact Contact { get; }
    [ObservableAsProperty] public EditMode EditMode { get; }
    [ObservableAsProperty] public UserPictureState UserPicture { get; }
    [ObservableAsProperty] public string DisplayName { get; }
    [ObservableAsProperty] public string Title { get; }
    [ObservableAsProperty] public string Department { get; }
    [ObservableAsProperty] public string Company { get; }
    [ObservableAsProperty] public string ContactTypeLabel { get; }
    [ObservableAsProperty] public bool IsTypeLabelVisible { get; }
    [ObservableAsProperty] public Uri CrmDataUri { get; }
    [ObservableAsProperty] public string Number { get; }
    [ObservableAsProperty] public string Email { get; }
    [ObservableAsProperty] public bool ChatLabel { get; }
    [ObservableAsProperty] public ReadOnlyList<ContactCommunicationItem> CommunicationItems { get; }
    [ObservableAsProperty] public bool CanSetStatus { get; }
    [ObservableAsProperty] public bool CanChangeFwRules { get; }
    [ObservableAsProperty] public SelectFwProfileDialogVmArgs SetStatusArgs { get; }
    [ObservableAsProperty] public EditFwProfilesArgs EditFwProfilesArgs { get; }

    public ExtensionControlVm ExtensionControlVm { get; }

    public ReactiveCommand<string, Unit> CallCommand { get; }
    public ICommand VoicemailCallCommand { get; }
    public ICommand SendEmailCommand { get; }
    public ICommand CopyCommand { get; }
    public ICommand StartChat { get; }
    public ICommand EditCommand { get; }
}
