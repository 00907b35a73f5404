/*
 * Builds chat message sources. The services given to the primary constructor are shared by every
 * source it makes, while each Create call adds its own profile, chat and chat-info stream.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Chats.Files;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;

namespace _talraNo.Data.Chats.Messages;

public class ChatMessagesSourceFactory(IMyPhoneManager myPhoneManager, 
    IChatService chatService, 
    ILoggerFactory loggerFactory,
    IChatDownloadManager chatDownloadManager,
    ILocalizationService localizationService,
    ISchedulerProvider schedulerProvider) {
    /// <summary>
    /// Each call builds a new ChatMessagesSource and keeps no reference to it, so two calls for the
    /// same chat give two independent sources.
    /// </summary>
    public IChatMessagesSource Create(string profileGuid, ChatId chatId, IObservable<ChatInfo> chatInfoStream) =>
        new ChatMessagesSource(profileGuid, chatId, chatInfoStream, myPhoneManager, chatService, loggerFactory, chatDownloadManager, schedulerProvider, localizationService);
}
