/*
 * Decides where the chat-creation wizard goes next and returns that choice as an observable of
 * IChatNavigation. Choosing a provider reads the profile's chat providers once, then either opens
 * a conversation directly or routes to a selection page. The number and contact overloads check
 * their input synchronously and throw ArgumentException before any observable is built.
 * ExitWizardStream signals when the active profile no longer matches the wizard's profile.
 */
namespace _talraNo.Data.Chats;

using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive;
using Contacts;
using Profiles;
using Util;

using System.Collections.Generic;

public class ChatServiceWizardImpl: IChatServiceWizard
{
    private IChatService _chatService;
    private IProfileRegistry _profileRegistry;

    public ChatServiceWizardImpl(IChatService _chatService, IProfileRegistry _profileRegistry)
    {
        this._chatService = _chatService;
        this._profileRegistry = _profileRegistry;
    }

    /// <summary>
    /// Each active-profile guid that differs from profileGuid yields a Unit. There is no Take, so
    /// every later differing value also passes through.
    /// </summary>
    public IObservable<Unit> ExitWizardStream(string profileGuid)
    {
        return _profileRegistry.GetActiveProfileStreamGuid()
            .Select(guid => guid != profileGuid)
            .Where(x => x)
            .SelectUnit();
    }

    public IObservable<IChatNavigation> SelectProvider(string profileGuid, string validNumber)
    {
        // Take(1) means only the first provider list is used. With exactly one provider a
        // conversation is created at once, and its Id routes to the messages page. With zero or
        // several providers the user picks on the provider select page.
        var answer = _chatService.GetChatProvidersStream(profileGuid)
            .Take(1)
            .SwitchMap(providers =>
            {
                if (providers.Count == 1)
                {
                    return _chatService.CreateChatConversation(profileGuid, providers[0].CreateChatParty(validNumber), "")
                        .Select(chatInfo => new IChatNavigation.NavigateToChatMessagesPage(chatInfo.Id, profileGuid));
                }
                else
                {
                    return Observable.Return((IChatNavigation) new IChatNavigation.NavigateToProviderSelectPage(validNumber, profileGuid));
                }
            });
        return answer;
    }

    public IObservable<IChatNavigation> SelectProvider(string profileGuid,
        IReadOnlyList<CommunicationItem> communcationItems)
    {
        // Email and extension entries are dropped only for counting; the page still receives the
        // full communcationItems list. Example: one phone item plus one email leaves one item, so
        // the call throws.
        var list = communcationItems.Where(x => x.Type != CommunicationType.Email && x.Type != CommunicationType.Extension).ToReadOnlyList();

        switch (list.Count)
        {
            case 1:
                throw new System.ArgumentException("Items should be more than one");
            case 0:
                throw new System.ArgumentException("Items not found");
            default:
                return Observable.Return(new IChatNavigation.NavigateToNumberSelectPage(communcationItems, profileGuid));
        }
    }

    public IObservable<IChatNavigation> SelectExt(string profileGuid, ChatParty chatParty)
    {
        var answer = _chatService.CreateChatConversation(profileGuid, chatParty, "")
        .Select(chatInfo => new IChatNavigation.NavigateToChatMessagesPage(chatInfo.Id, profileGuid));
        return answer;
    }

    public IObservable<IChatNavigation> SelectExt(IReadOnlyList<Contact> contacts)
    {
        // The type check runs first, so an empty list passes it and is then rejected by the count
        // check. The profile guid is taken from the first contact.
        var contactProblem = contacts.FirstOrDefault(contact =>
            contact.Type != ContactType.Internal && contact.Type != ContactType.BridgetExtension);
        if (contactProblem != null)
        {
            throw new System.ArgumentException($"Invalid contact type: {contactProblem}");
        }
        
        if (contacts.Count == 0)
        {
            throw new System.ArgumentException("Invalid contacts count");
        }
        
        var profileGuid = contacts[0].ProfileGuid;

        return Observable
            .Return(new IChatNavigation.NavigateToChatNamePage(contacts, profileGuid));
    }
}
