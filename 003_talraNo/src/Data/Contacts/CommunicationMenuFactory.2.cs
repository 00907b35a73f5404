using System;
using _talraNo.Data.Chats;
using _talraNo.Data.Contacts;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;

namespace _talraNo.Data.Contacts;

/// <summary>
/// Holds the shared services, so callers pass only the source stream to build a menu.
/// </summary>
public class CommunicationMenuFactory
{
    private ILocalizationService localizationService;
    private IProfileRegistry profileRegistry;
    private IChatService chatService;

    public CommunicationMenuFactory(ILocalizationService _localizationService, IProfileRegistry _profileRegistry, IChatService _chatService)
    {
        localizationService = _localizationService;
        profileRegistry = _profileRegistry;
        chatService = _chatService;
    }

    public CallMenuVm Create(IObservable<CallContextCommunicationSource> callContextCommunicationSourceStream)
    {
        return new CallMenuVm(localizationService, callContextCommunicationSourceStream);
    }

    /// <summary>
    /// The overload is chosen by the stream's element type: call sources give a CallMenuVm, chat
    /// sources a ChatContextMenuVm.
    /// </summary>
    public ChatContextMenuVm Create(IObservable<ChatContextCommunicationSource> chatContextCommunicationSourceStream)
    {
        return new ChatContextMenuVm(localizationService, profileRegistry, chatService, chatContextCommunicationSourceStream);
    }
}
