/*
 * Drives the chat-creation page: it shows a searchable contact list, tracks which contacts are
 * selected and navigates to a single, group or phone-number chat. Page arguments arrive through
 * SetArgs and are replayed into every stream built on activation. The chat type in those arguments
 * picks the list context, which is merged with the throttled search text and pushed to the contact
 * source. The contact source's changes then flow back into Items on the main scheduler. Contact
 * selection lives in the tracker shared from ParticipantsWizardVm, so choices made here are
 * visible to that view model.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using _talraNo.Controls;
using _talraNo.Data.Contacts;
using _talraNo.Data.Shell;
using _talraNo.Data.Shell.Dialogs;
using _talraNo.Data.Shell.Navigation.SharedViewModels;
using _talraNo.Data.Util;
using _talraNo.UI;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Serilog;

namespace _talraNo.Data.Chats.UI;

public partial class ChatCreatePageVm : ReactiveObject, IActivatableViewModel
{
	private readonly ILogger _log;
	private readonly IAsserts _asserts;
	private readonly IChatServiceWizard _chatServiceWizard;
	private readonly ISchedulerProvider _schedulerProvider;
	private readonly INavigationService _navigationService;
	private readonly IGlobalDialogsVm _globalDialogsVm;

	/// <summary>
	/// Keeps only the latest arguments, so SetArgs calls made before activation, or before a
	/// command runs, still reach streams subscribed later.
	/// </summary>
	private readonly ReplaySubject<ChatCreatePageArgs> _argsStream = new(1);
	private readonly SelectionTracker<ContactListItem, string, Contact> _selectionTracker;
	private readonly ReadOnlyObservableCollection<ContactListItem> _items;
	private readonly string _selectUsers;
	private readonly bool _selectionEnabled;
	private readonly ContactListContext _emptyChatContext;
	private readonly bool _emptyChatStreamEnabled;

	public ViewModelActivator Activator { get; }

	[Reactive] public string SearchText { get; set; }

	/// <summary>
	/// Send To "text" or empty string
	/// </summary>
	[ObservableAsProperty] public string? SendToNumberLink { get; }

	/// <summary>
	/// Load next page
	/// </summary>
	public ICommand LoadMore { get; }

	/// <summary>
	/// Navigate first to group chat creation and then to chat
	/// </summary>
	public ICommand NavigateWithManyContacts { get; }

	/// <summary>
	/// Navigate directly to single chat creation
	/// </summary>
	public ICommand NavigateWithSignleContact { get; }

	/// <summary>
	/// Navigate to chat with this number 
	/// </summary>
	public ICommand NavigateBySearchNumber { get; }

	public ReadOnlyObservableCollection<ContactListItem> Items => _items;

	[ObservableAsProperty] public bool SingleItem { get; }

	[ObservableAsProperty] public ContactListContext SearchContext { get; }

	[ObservableAsProperty] public bool IsNavigationButtonVisible { get; }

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
		ContactListSource contactListSource
	)
	{
		Activator = new ViewModelActivator();
		_log = loggerFactory.Get<ChatCreatePageVm>();
		SearchText = string.Empty;
		_asserts = asserts;
		_chatServiceWizard = chatServiceWizard;
		_schedulerProvider = schedulerProvider;
		_navigationService = navigationService;
		_globalDialogsVm = globalDialogsVm;
		// The tracker is borrowed rather than created, so selection state outlives this page and
		// is shared with the participants wizard.
		_selectionTracker = sharedVmStorage.Get<ParticipantsWizardVm>().SelectionTracker;
		_selectUsers = string.Empty;
		// NOTE: Probably we shouldn't filter empty chats
		_emptyChatStreamEnabled = true;

		// Built once but only subscribed while the view is active; DisposeMany disposes items as
		// they leave, and batches larger than 30 changes reset the bound collection instead of
		// applying each change.
		var contactChangeSetStream = contactListSource.ContactsStream
			.Transform(contact => contactListItemFactory.Create(contact, _selectionTracker))
			.DisposeMany()
			.ObserveOn(schedulerProvider.Main)
			.Bind(out _items, 30);

		this.WhenActivated(subscriptions =>
		{
			contactChangeSetStream.Subscribe(_ => { }, e => _log.Error(e, "Items stream failed"))
				.DisposeWith(subscriptions);

			var searchContext = _argsStream
				.Select(x => x.CreateChatType).Select(chatType =>
					chatType == CreateChatType.Provider
						? ContactListContext.SmsChatContext()
						: ContactListContext.ExtChatContext()
				);

			var inputChangeStream = this
				.WhenValueChanged(vm => vm.SearchText)
				.Throttle(TimeSpan.FromMilliseconds(300), schedulerProvider.Single, false)
				.WhereNotNull();

			// Each new argument value drops the previous search subscription; for example, a
			// Provider chat with SearchText "12" yields the SMS context with Search set to "12".
			searchContext.SwitchMap(context => inputChangeStream.Select(search => context with
			{
				Search = search,
			})).Subscribe(contactListSource.SetContext, e => _log.Error(e, "Context stream failed"))
				.DisposeWith(subscriptions);

			// Hide search when a single chat stream is selected
			_argsStream
				.Select(x => x.CreateChatType)
				.Select(x => x is CreateChatType.Extension or CreateChatType.Provider)
				.StartWith(false)
				.ToPropertyEx(this, vm => vm.SingleItem)
				.DisposeWith(subscriptions);

			// Update "Send to number" message 
			localizationService.GetString("t_SendTo/Text");
			// Update "Send to number" text only if chat type is SMS
			var searchTextStream = _argsStream.Select(x => x.CreateChatType)
				.Where(chatType => chatType is CreateChatType.Provider)
				.SwitchMap(_ => this.WhenValueChanged(vm => vm.SearchText));

			// Emits only for Provider chats; for other types SendToNumberLink stays null, and an
			// empty search hides the link with an empty string.
			searchTextStream.Select(search => string.IsNullOrEmpty(search)
					? string.Empty
					: localizationService.GetString("t_SendTo/Text", search)
				)
				.ObserveOn(schedulerProvider.Main)
				.ToPropertyEx(this, vm => vm.SendToNumberLink)
				.DisposeWith(subscriptions);

			// Exit wizard stream here
			_argsStream.SwitchMap(args => _chatServiceWizard.ExitWizardStream(args.ProfileGuid))
				.ObserveOn(schedulerProvider.Main)
				.Subscribe(
					_ => navigationService.NavigateToChatListPage(popLastPage: false)
				).DisposeWith(subscriptions);
		});

		// Enabled once at least one contact is selected; exactly one selected contact takes the
		// single-chat path instead of creating a group.
		NavigateWithManyContacts = ReactiveCommand.CreateFromObservable(() =>
		{
			var selectedContacts = _selectionTracker.SelectedItems.Items.ToReadOnlyList();
			if (selectedContacts.Count == 1)
			{
				return NavigateToSingleChat(selectedContacts[0]);
			}

			return NavigateToGroupChat(selectedContacts);
		}, _selectionTracker.SelectedItems.Connect().Count().Select(totalCount => totalCount >= 1));

		NavigateWithSignleContact =
			ReactiveCommand.CreateFromObservable<Contact, Unit>(NavigateToSingleChat);

		// The double argument is forwarded unchanged to the source's paging call.
		LoadMore = ReactiveCommand.Create<double>(contactListSource.NextPage);

		NavigateBySearchNumber = ReactiveCommand.CreateFromObservable(() =>
		{
			// Waits for the first arguments carrying a non-empty profile id, then completes, so
			// each execution uses one profile.
			var profileGuid = _argsStream.Select(x => x.ProfileGuid).Where(x => !string.IsNullOrEmpty(x)).Take(1);
			// SearchText is read at execution time, sanitized through the dialogs service, and
			// only the resulting number is passed to provider selection; any error is logged and
			// ends the sequence.
			return profileGuid.SwitchMap(guid =>
				_globalDialogsVm.GetSanitizedNumber(SearchText).SwitchMap(validNumber =>
					_chatServiceWizard.SelectProvider(guid, validNumber)))
				.ObserveOn(_schedulerProvider.Main)
				.Do(_navigationService.NavigateInChatWizzard)
				.OnErrorComplete(ex => _log.Error(ex, "Failed to navigate by search number"));
		});
	}

	/// <summary>
	/// Must be called for the page to load anything, since every argument-driven stream waits on
	/// this subject.
	/// </summary>
	public void SetArgs(ChatCreatePageArgs value) => _argsStream.OnNext(value);
}
