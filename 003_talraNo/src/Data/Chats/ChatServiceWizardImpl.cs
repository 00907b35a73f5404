/*
 * Decides which chat-wizard step comes next and returns it as an observable of IChatNavigation. A
 * phone number is checked against the profile's chat providers, and the conversation is created at
 * once when exactly one provider exists. An extension party goes straight to conversation
 * creation. Lists of communication items or extension contacts are validated and forwarded to a
 * selection page. ExitWizardStream lets callers end the wizard once the active profile changes
 * away from the one the wizard started for.
 */
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Chats.Messages;
using MyPhone.Notifications;
using _talraNo.Data.Contacts;
using Contact = _talraNo.Data.Contacts.Contact;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using ContactType = _talraNo.Data.Contacts.ContactType;

namespace _talraNo.Data.Chats;

public class ChatServiceWizardImpl : IChatServiceWizard
{
    private readonly IChatService _service;
    private readonly IProfileRegistry _profileRegistry;

    public ChatServiceWizardImpl(IChatService _chatService, IProfileRegistry _profileRegistry)
    {
        this._service = _chatService;
        this._profileRegistry = _profileRegistry;
    }

    /// <summary>
    /// Emits a Unit each time the registry reports an active profile GUID other than profileGuid;
    /// matching values are dropped, so the stream stays silent while the wizard's profile remains
    /// active.
    /// </summary>
    public IObservable<Unit> ExitWizardStream(string profileGuid) => _profileRegistry.GetActiveProfileGuidStream()
        .Select(guid => guid != profileGuid)
        .Where(x => x)
        .SelectUnit();


    public IObservable<IChatNavigation> SelectProvider(string profileGuid, string validNumber) {
        // Take(1) reads only the current provider list, so later provider changes do not re-run
        // the choice. With exactly one provider the conversation is created and its Id opens the
        // messages page; with zero providers, or two or more, the provider select page is returned
        // instead.
        return _service.GetChatProvidersStream(profileGuid)
            .Take(1)
            .SwitchMap<ReadOnlyList<ChatProvider>, IChatNavigation>(providers =>
            {
                if (providers.Count == 1)
                {
                    return _service.CreateChatConversation(profileGuid, providers[0].CreateChatParty(validNumber), "")
                        .Select(chatInfo =>
                            new IChatNavigation.NavigateToChatMessagesPage(chatInfo.Id, profileGuid));
                }
                else
                {
                    return Observable.Return(new IChatNavigation.NavigateToProviderSelectPage(validNumber, profileGuid));
                }
            });
    }

    public IObservable<IChatNavigation> SelectProvider(string profileGuid, IReadOnlyList<CommunicationItem> communcationItems)
    {
        // Email and extension entries are excluded only for counting; the number select page still
        // receives the full communcationItems list. Zero or exactly one remaining item throws, so
        // the page is reached only with two or more.
        var filteredCommunicationItems = communcationItems.Where(x => 
            x.Type != CommunicationType.Email && x.Type != CommunicationType.Extension).ToReadOnlyList();

        if (filteredCommunicationItems.Count == 1)
        {
            throw new ArgumentException("Items should be more than one");
        }
        if (filteredCommunicationItems.Count == 0)
        {
            throw new ArgumentException("Items not found");
        }

        return Observable.Return(new IChatNavigation.NavigateToNumberSelectPage(communcationItems, profileGuid));
    }

    public IObservable<IChatNavigation> SelectExt(string profileGuid, ChatParty chatParty)
    {
        return _service.CreateChatConversation(profileGuid, chatParty, "")
            .Select(chatInfo =>
                new IChatNavigation.NavigateToChatMessagesPage(chatInfo.Id, profileGuid));
    }

    public IObservable<IChatNavigation> SelectExt(IReadOnlyList<Contact> contacts) {
        // The type check runs first, so an empty list passes it and is then rejected by the count
        // check; the profile GUID is taken from the first contact, which the count check
        // guarantees exists.
        var invalidContact = contacts.FirstOrDefault(contact => contact.Type != ContactType.LocalExtension && contact.Type != ContactType.BridgetExtension);
        if (invalidContact != null) {
            throw new ArgumentException($"Invalid contact type: {invalidContact}");
        }
        if (contacts.Count == 0)
        {
            throw new ArgumentException("Invalid contacts count");
        }
        var profileGuid = contacts[0].ProfileGuid;
        return Observable.Return(new IChatNavigation.NavigateToChatNamePage(contacts, profileGuid));
    }
}
