/*
 * Drives the page where a user names a group chat and creates it from contacts picked in the
 * shared participants wizard. The wizard's selection tracker is the shared state. Its selected
 * contacts become the items in Items, DeleteParticipant unselects from it, and CreateChat reads
 * one snapshot of it. The items binding and the wizard-exit navigation run only while the page is
 * activated.
 */
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using _talraNo.Data.Contacts;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Dialogs;
using _talraNo.Data.Shell.Navigation.SharedViewModels;
using _talraNo.Data.Util;
using DynamicData;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace _talraNo.Data.Chats.UI;

public class NameChatPageVm : ReactiveObject, IActivatableViewModel
{
	/// <summary>
	/// Replays the latest args, so SetArgs may run before activation and the exit subscription
	/// still receives them.
	/// </summary>
	private readonly ReplaySubject<NameChatPageReactiveArgs> _argsStream = new( 1 );
	private readonly ReadOnlyObservableCollection<ContactListItem> _items;

	public ReadOnlyObservableCollection<ContactListItem> Items => _items;

	public NameChatPageVm(
		ContactListItemFactory contactListItemFactory,
		ISchedulerProvider schedulerProvider,
		ILoggerFactory loggerFactory,
		IChatServiceWizard chatServiceWizard,
		INavigationService navigationService,
		ISharedVmStorage sharedVmStorage,
		IChatService chatService,
		IGlobalDialogsVm globalDialogsVm
	)
	{
		Activator = new ViewModelActivator();

		GroupPublicName = string.Empty;

		var log = loggerFactory.Get<NameChatPageVm>();

		var selectionTracker = sharedVmStorage.Get<ParticipantsWizardVm>().SelectionTracker;

		// Bind assigns _items now, but the list fills only once activation subscribes; DisposeMany
		// disposes an item when its contact leaves the selection or the subscription ends.
		var selectedContactsBindingStream =
            selectionTracker
                .SelectedItems
                .Connect()
                .Transform(contact => contactListItemFactory.Create(contact, selectionTracker))
                .DisposeMany()
                .ObserveOn(schedulerProvider.Main)
                .Bind(out _items);

        this.WhenActivated(
	        subscriptions =>
	        {
		        selectedContactsBindingStream
			        .Subscribe( _ => { }, e => log.Error(e, "Items stream failed") )
			        .DisposeWith( subscriptions );

		        // Watches the wizard-exit stream for the profile in the latest args and goes back
		        // to the chat list whenever it emits.
		        _argsStream
			        .SwitchMap(args => chatServiceWizard.ExitWizardStream( args.ProfileGuid ) )
			        .ObserveOn(schedulerProvider.Main)
			        .Subscribe(_ => navigationService.NavigateToChatListPage())
			        .DisposeWith(subscriptions);
        } );

        // Unselecting in the tracker removes the contact from SelectedItems, which drops its item
        // from Items.
        DeleteParticipant = ReactiveCommand.Create<ContactListItem>(selectionTracker.Unselect);

        // Take(1) uses only the selection at execution time, so later selection changes start no
        // further creation.
        CreateChat = ReactiveCommand.CreateFromObservable(() =>
        selectionTracker
            .SelectedItems.Connect()
            .ToCollection()
            .Take(1)
            .SwitchMap(contacts =>
            {
                // The first contact's profile is used for the whole chat; an empty selection
                // yields null and throws.
                var profileGuid = contacts.FirstOrDefault()?.ProfileGuid;
                if (profileGuid == null)
                {
                    throw new ArgumentException("No profile guid");
                }

                // One contact without extension details aborts the whole creation.
                if (contacts.Any(x => x.ExtensionInfo == null))
                {
                    throw new ArgumentException("Some contacts are not extensions");
                }

                var participants = contacts
                    .Select(contact => contact.ExtensionInfo)
                    .Where(extInfo => extInfo != null)
                    .Select(extInfo => extInfo.ToChatParty());

                // On success, navigates to the new conversation by its Id, and SelectUnit maps the
                // result to Unit for the command.
                return chatService
                    .CreateChatConversation(profileGuid, participants, GroupPublicName)
                    .Do(x => navigationService.NavigateToChatPage(profileGuid, x.Id))
                    .SelectUnit();
            })
            .CatchErrorAndComplete(ex =>
            {
                log.Error(ex, "Failed to create a group chat conversation");
                return globalDialogsVm.ShowError(ex);
            })
        );
	}

	public ViewModelActivator Activator { get; }

	[Reactive]
	public string GroupPublicName { get; set; }

	public ICommand CreateChat { get; }

	public ICommand DeleteParticipant { get; }

	public void SetArgs(NameChatPageReactiveArgs args)
	{
		_argsStream.OnNext(args);
	}
}
