using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;

namespace _talraNo.Data.Chats.UI;

/// <summary>
/// Factory class for creating chat item instances.
/// </summary>
public class ChatItemFactory
{
	/// <summary>
	/// Holds the services every ChatItem needs, so callers pass only a ChatInfo. All items share
	/// these same instances.
	/// </summary>
	private IChatNotificationsManager _notificationManager;
	private ISchedulerProvider _schedulerProvider;
	private IExtensionsService _extensionService;
	private IProfileRegistry _profileRegistry;
	private INameFormatService _nameFormatService;
	private IChatService _chatService;
	private IUserPictureService _userPictureService;

	/// <summary>
	/// Creates an instance of the ChatItemFactory class.
	/// </summary>
	/// <param name="_notificationManager">The notification manager for chat notifications.</param>
	/// <param name="_schedulerProvider">The scheduler provider for scheduling tasks.</param>
	/// <param name="_extensionService">The service for managing Extensions</param>
	/// <param name="_profileRegistry">The profile registry.</param>
	/// <param name="_nameFormatService">The name formatting service.</param>
	/// <param name="_chatService">The chat service.</param>
	public ChatItemFactory(
		IChatNotificationsManager _notificationManager,
		ISchedulerProvider _schedulerProvider,
		IExtensionsService _extensionService,
		IProfileRegistry _profileRegistry,
		INameFormatService _nameFormatService,
		IChatService _chatService,
		IUserPictureService _userPictureService)
	{
		// The parameters have the same names as the fields, so "this." is required. Without it
		// each parameter would be assigned to itself and every field would stay null.
		this._notificationManager = _notificationManager;
		this._schedulerProvider = _schedulerProvider;
		this._extensionService = _extensionService;
		this._profileRegistry = _profileRegistry;
		this._nameFormatService = _nameFormatService;
		this._chatService = _chatService;
		this._userPictureService = _userPictureService;
	}

	/// <summary>
	/// Creates a new chat item.
	/// </summary>
	/// <param name="value">The chat information.</param>
	/// <returns>The created chat item.</returns>
	public ChatItem Create(ChatInfo value) =>
		new(
			_notificationManager,
			_extensionService,
			_schedulerProvider,
			_nameFormatService,
			_profileRegistry,
			_chatService,
			_userPictureService,
			value);
}
