using _talraNo.Data.Contacts;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using ReactiveUI;
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using Unit = System.Reactive.Unit;
using Observable = System.Reactive.Linq.Observable;

namespace _talraNo.Data.Chats.UI;

/// <summary>
/// Represents the view model for the flyout menu of a chat item in the chat list page.
/// </summary>
public class ChatFlyoutMenuVm : ReactiveObject, IActivatableViewModel
{
	private readonly ILocalizationService _localizationService;

	/// <summary>
	/// Gets the view model activator for managing the lifecycle of the view model.
	/// </summary>
	public ViewModelActivator Activator { get; }

	/// <summary>
	/// Only the view model can raise this interaction. The view sees it as IInteraction and can
	/// only register a handler, so no command runs without a handler attached.
	/// </summary>
	private readonly Interaction<ChatId, bool> _itemDeletionInteraction = new();

	/// <summary>
	/// Gets the interaction for confirming item deletion.
	/// </summary>
	public IInteraction<ChatId, bool> ItemDeletionInteraction => _itemDeletionInteraction;

	/// <summary>
	/// Gets the command for deleting the chat.
	/// </summary>
	public ICommand DeleteChat { get; }

	/// <summary>
	/// Gets the command to archive a chat.
	/// </summary>
	public ICommand ArchiveChat { get; }

	/// <summary>
	/// Gets the command to unarchive a chat.
	/// </summary>
	public ICommand UnarchiveChat { get; }

	/// <summary>
	/// Gets the command to mark a chat as dealt with.
	/// </summary>
	public ICommand DealtWith { get; }

	/// <summary>
	/// Gets the command for ending a chat.
	/// </summary>
	public ICommand EndChat { get; }

	/// <summary>
	/// Gets the command for taking ownership of a chat.
	/// </summary>
	public ICommand TakeOwnership { get; }

	/// <summary>
	/// Gets the command to block a chat from the specified user.
	/// </summary>
	public ICommand BlockChat { get; }

	/// <summary>
	/// Gets the command to transfer a chat.
	/// </summary>
	public ICommand TransferChat { get; }

	/// <summary>
	/// Gets the command for adding participants.
	/// </summary>
	public ICommand AddParticipants { get; }

	public ChatFlyoutMenuVm(
		ISchedulerProvider schedulerProvider,
		IChatServiceActions chatServiceActions,
		IProfileRegistry profileRegistry,
		IMyPhoneManager myPhoneManager,
		INavigationService navigationService
	)
	{
		Activator = new ViewModelActivator();

		#region Commands

		// The transfer page picks the colleague and sends the transfer.
		TransferChat = ReactiveCommand.Create<ChatInfo>(chatInfo => navigationService.NavigateToChatTransferPage(chatInfo));

		// Takes a whole ChatInfo rather than a ChatId, because the participants page needs the
		// Guid, the Id and the current participants. Participants without a contact are dropped.
		AddParticipants = ReactiveCommand.Create<ChatInfo>(chatInfo =>
		{
			var participants = chatInfo.ActiveParticipants.SelectNotNull(p => p.Contact).ToImmutableArray();
			navigationService.NavigateToChatSelectParticipantsPage(chatInfo.Guid, chatInfo.Id, participants);
		});

		var log = Serilog.Log.ForContext<ChatFlyoutMenuVm>();

		// Asks the view for confirmation on the main scheduler, since the handler shows UI. Only a
		// true answer calls the service. A false answer still emits one Unit, so the command
		// finishes normally.
		DeleteChat = ReactiveCommand.CreateFromObservable((ChatId chatId) =>
				_itemDeletionInteraction
					.HandleOn(chatId, schedulerProvider.Main)
					.SwitchMap(isDeletionConfirmed => isDeletionConfirmed
						? chatServiceActions.DelteChat(chatId).SelectUnit()
						: Observable.Return(Unit.Default))
					.OnErrorComplete(e => log.Error(e, "Failed to delete {ChatId}", chatId)));

		// ArchiveChat and UnarchiveChat share one service call, and the flag picks the direction.
		ArchiveChat = ReactiveCommand.CreateFromObservable((ChatId chatId) =>
				chatServiceActions.ArchiveChat(chatId, true)
					.OnErrorComplete(e => log.Error(e, "Failed to Archive {ChatId}", chatId)));

		UnarchiveChat = ReactiveCommand.CreateFromObservable((ChatId chatId) =>
				chatServiceActions.ArchiveChat(chatId, false)
					.OnErrorComplete(e => log.Error(e, "Failed to Archive {ChatId}", chatId)));

		// DealtWith passes true and EndChat passes false to the same EndChat service call.
		DealtWith = ReactiveCommand.CreateFromObservable((ChatId chatId) =>
				chatServiceActions.EndChat(chatId, true)
					.OnErrorComplete(e => log.Error(e, "Failed to close {ChatId}", chatId)));

		EndChat = ReactiveCommand.CreateFromObservable((ChatId chatId) =>
				chatServiceActions.EndChat(chatId, false)
					.OnErrorComplete(e => log.Error(e, "Failed to take ownership {ChatId}", chatId)));

		TakeOwnership = ReactiveCommand.CreateFromObservable((ChatId chatId) =>
				chatServiceActions.TakeOwnership(chatId)
					.OnErrorComplete(e => log.Error(e, "Failed to take ownership {ChatId}", chatId)));

		// Takes a member guid, not a ChatId. Blocking needs the user's own number, read from the
		// connected session. Only the first number from MyInfoStream is used, so the command
		// completes.
		BlockChat = ReactiveCommand.CreateFromObservable((string memberGuid) =>
			profileRegistry.ConnectedSessionOrError(myPhoneManager)
				.SwitchMap(session => session.State.MyInfoStream)
				.Select(myInfo => myInfo.Number)
				.Take(1)
				.SwitchMap(number => chatServiceActions.BlockChat(memberGuid, number))
				.OnErrorComplete(e => log.Error(e, "Failed to block chat member {MemberGuid}", memberGuid)));

		#endregion
	}
}
