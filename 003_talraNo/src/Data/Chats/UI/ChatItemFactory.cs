/*
 * Builds ChatItem instances from ChatInfo values and holds the nine services that ChatItem needs,
 * so callers only supply the chat data. Every item created by one factory gets the same service
 * instances, injected once through the constructor.
 */
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Contacts;
using _talraNo.Data.Extensions;
using _talraNo.Data.Profiles;
using _talraNo.Data.Shared;
using _talraNo.Data.Util;

namespace _talraNo.Data.Chats.UI
{
    public class ChatItemFactory
    {
        private IChatNotificationsManager notificationManager;
        private ISchedulerProvider schedulerProvider;
        private IExtensionsService extensionService;
        private IProfileRegistry profileRegistry;
        private INameFormatService nameFormatService;
        private IChatService chatService;
        private IUserPictureService userPictureService;
        private IChatMessageTranslatorService chatMessageTranslatorService;
        private IDraftMessageStorage draftMessageStorage;

        public ChatItemFactory(IChatNotificationsManager _notificationManager, ISchedulerProvider _schedulerProvider, IExtensionsService _extensionService, IProfileRegistry _profileRegistry, INameFormatService _nameFormatService, IChatService _chatService, IUserPictureService _userPictureService, IChatMessageTranslatorService _chatMessageTranslatorService, IDraftMessageStorage _draftMessageStorage)
        {
            notificationManager = _notificationManager;
            schedulerProvider = _schedulerProvider;
            extensionService = _extensionService;
            profileRegistry = _profileRegistry;
            nameFormatService = _nameFormatService;
            chatService = _chatService;
            userPictureService = _userPictureService;
            chatMessageTranslatorService = _chatMessageTranslatorService;
            draftMessageStorage = _draftMessageStorage;
        }

        /// <summary>
        /// The arguments are positional and must follow ChatItem's constructor order, which differs
        /// from this class's constructor: extensionService comes before schedulerProvider here.
        /// Each call creates a new ChatItem, even for the same ChatInfo.
        /// </summary>
        public ChatItem Create(ChatInfo value) => new(notificationManager, extensionService, schedulerProvider, nameFormatService, profileRegistry, chatService, userPictureService, chatMessageTranslatorService, draftMessageStorage, value);
    }
}
