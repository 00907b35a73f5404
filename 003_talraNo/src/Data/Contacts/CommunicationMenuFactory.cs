/*
 * Builds call and chat context menu view models, giving each one the injected services it needs
 * along with the source stream the caller passes in.
 */
using _talraNo.Data.Chats;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;

namespace _talraNo.Data.Contacts;

public class CommunicationMenuFactory(ILocalizationService _localizationService,
  IProfileRegistry _profileRegistry, IChatService _chatService)
{
  public CallMenuVm Create(IObservable<CallContextCommunicationSource> callContextCommunicationSourceStream)
    => new(_localizationService, callContextCommunicationSourceStream);

  public ChatContextMenuVm Create(IObservable<ChatContextCommunicationSource> chatContextCommunicationSourceStream)
    => new(_localizationService, _profileRegistry, _chatService, chatContextCommunicationSourceStream);
}
