/*
 * View model for choosing contacts to add to an existing chat. Source contacts are wrapped into
 * list items that share one selection tracker, filtered to drop contacts already in the chat, and
 * bound into Items on the main scheduler. Each change to SearchText resets the source context with
 * that search term. SetArgs must run before accepting, because ChangeParticipants completes
 * without doing anything while the profile or preselected ids are null. Accepting sends the
 * selected extensions to the chat service and then navigates back.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using DynamicData;
using DynamicData.Binding;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using _talraNo.Controls;
using _talraNo.Data.Contacts;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.UI;

// ReSharper disable once CheckNamespace
namespace _talraNo.Data.Chats.UI;

using System.Collections.ObjectModel;

public class ChatSelectParticipantVm : ReactiveObject, IActivatableViewModel
{
	private readonly Serilog.ILogger _logger;
	private readonly IChatService _chatService;
	private readonly ReadOnlyObservableCollection<ContactListItem> _items;
	private readonly SelectionTracker<ContactListItem, string, Contact> _selectionTracker;
	private IReadOnlySet<string>? _preselectedContactsIds;

	private string? _profileGuid;
	private ChatId? _chatId;

	public ChatSelectParticipantVm(INavigationService navigationService, ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory, IChatService chatService, ContactListItemFactory contactListItemFactory, ContactListSource contactListSource)
	{
		// Selection is keyed by contact UniqueId, and each item yields its Contact through
		// ContactCardArgument.
		_selectionTracker = new SelectionTracker<ContactListItem, string, Contact>(contact => contact.UniqueId, item => item.ContactCardArgument);
		SearchText = string.Empty;
		Activator = new ViewModelActivator();

		_logger = loggerFactory.Get<ChatSelectParticipantVm>();
		_chatService = chatService;

		LoadMore = ReactiveCommand.Create<double>(contactListSource.NextPage);

		// AcceptChanges is enabled only while at least one contact is selected.
		IObservable<bool> canAccept = _selectionTracker.SelectedItems.CountChanged
			.Select(count => count > 0)
			.DistinctUntilChanged();

		AcceptChanges = ReactiveCommand.CreateFromObservable(
			() =>
			{
				// Errors are logged and swallowed, so the command does not fault. Navigation in Do
				// runs only when a value is emitted, so a failed or empty change keeps the user on
				// this page.
				return ChangeParticipants().OnErrorComplete(e =>
				{
					_logger.Error(e, "Failed to add participants");
				}).Do(_ =>
				{
					navigationService.CleanChapter(typeof(ChatParticipantsPage), typeof(ChatSelectParticipantsPage));
					navigationService.GoBack();
				});
			}, canAccept);

		var contactChangeSetStream = contactListSource.ContactsStream
			.Transform(contact => contactListItemFactory.Create(contact, _selectionTracker))
			.SkipUntil(Observable.Return(false))
			.Filter(item => _preselectedContactsIds == null || !_preselectedContactsIds.Contains(item.ContactCardArgument.UniqueId))
			.DisposeMany()
			.ObserveOn(schedulerProvider.Main)
			.Bind(out _items, 30);

		this.WhenActivated(subscriptions =>
		{
			this.WhenValueChanged(vm => vm.SearchText)
				.WhereNotNull()
				.Subscribe(searchText =>
				{
					contactListSource.SetContext(ContactListContext.ExtChatContext() with { Search = searchText });
				})
				.DisposeWith(subscriptions);

			// The contact pipeline runs only while the view is active. Deactivation also disposes
			// the contact source.
			contactChangeSetStream.Subscribe().DisposeWith(subscriptions);
			contactListSource.DisposeWith(subscriptions);
		});
	}

	private IObservable<Unit> ChangeParticipants()
	{
		return Observable.Defer(() =>
		{
			if (_profileGuid == null || _preselectedContactsIds == null)
			{
				return Observable.Empty<Unit>();
			}

			var addParticipantNumbers = _selectionTracker.SelectedItems.Items.Select(contact =>
			{
				// Every selected contact must carry extension info. Otherwise the exception
				// surfaces through Defer and is logged by the command's error handler.
				var extensionInfo = contact.ExtensionInfo ?? throw new Exception("Only extensions are expected");
				return (extensionInfo.ExtensionWithoutPrefix, extensionInfo.BridgeNumber);
			});

			if (_logger.IsEnabled(Serilog.Events.LogEventLevel.Debug))
			{
				_logger.Debug("Change participants - add numbers [{AddParticipantNumbers}]", addParticipantNumbers.JoinToString(numbers => numbers.ExtensionWithoutPrefix, ", "));
			}

			// This flow never removes participants.
			var removeParticipantIds = ImmutableArray<Messages.ParticipantId>.Empty;
			return _chatService.ChangeParticipants(_profileGuid, _chatId!, addParticipantNumbers, removeParticipantIds);
		});
	}

	[Reactive]
	public string SearchText { get; set; }

	public ReadOnlyObservableCollection<ContactListItem> Items => _items;

	public ICommand LoadMore { get; }

	public ICommand AcceptChanges { get; }

	public ViewModelActivator Activator { get; }

	public void SetArgs(ChatSelectParticipantsArgs args)
	{
		_profileGuid = args.ProfileGuid;
		_chatId = args.ChatId;
		// Ids are kept as a set for lookups in the list filter.
		_preselectedContactsIds = args.PreselectedContacts.Select(c => c.UniqueId).ToImmutableHashSet();
	}
}
