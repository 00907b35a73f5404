/*
 * Gives each app page a typed navigation helper on top of INavigationService. Each helper uses the
 * page type's full name as the page key and wraps its inputs in the argument object that page
 * expects. Helpers that take no parameter pass null, so NavigateTo skips the navigation when that
 * page is already showing. Helpers that pass an argument object always navigate again. Only the
 * chat helpers forward a clear-navigation flag, which trims the back stack once the navigation
 * finishes.
 */
using System.Collections.Immutable;
using _talraNo.Data.Chats;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Chats.UI;
using _talraNo.Data.Contacts;
using _talraNo.Data.Contacts.UI;
using _talraNo.Data.Credits;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Profiles.UI;
using _talraNo.Data.Settings.UI;

namespace _talraNo.Data.Shell;

public static class NavigationServiceExt
{
    public static void NavigateToDialer(this INavigationService navService, string? number = null,
        string? name = null, bool voicemail = false, bool dialOnly = false)
    {
        // With no number, the dialer opens with a null parameter; name, voicemail and dialOnly are
        // then dropped.
        CallNavigation? callNavigation = null;
        if (number != null)
        {
            callNavigation = new CallNavigation(name, number, voicemail: voicemail, dialOnly: dialOnly);
        }

        navService.NavigateTo(typeof(DialerPage).FullName!, callNavigation);
    }

    public static void NavigateToContactPage(this INavigationService navService, Contact contact)
    {
        navService.NavigateTo(typeof(ContactPage).FullName!, contact);
    }
    
    public static void NavigateToAddContactPage(this INavigationService navService, string guid)
    {
        // Adding and editing both go to AddContactPage; the page is handed a contact newly created
        // for the profile guid here, and an existing contact in the edit overload below.
        navService.NavigateTo(typeof(AddContactPage).FullName!, Contact.CreateNewContact(guid));
    }
    
    public static void NavigateToProfilesListPage(this INavigationService navService)
    {
        navService.NavigateTo(typeof(ProfileListPage).FullName!);
    }

    public static void NavigateToEditContactPage(this INavigationService navService, Contact contact)
    {
        navService.NavigateTo(typeof(AddContactPage).FullName!, contact);
    }

    public static void NavigateToEditContactPage(this INavigationService navService, string guid, string number,
        string? name = null, string? email = null)
    {
        navService.NavigateTo(typeof(AddContactPage).FullName!,
            Contact.CreateNewContact(guid, number, name, email));
    }
    
    public static void NavigateToLoginPage(this INavigationService navService)
    {
        navService.NavigateTo(typeof(LoginPage).FullName!);
    }
    
    public static void NavigateToSettingsPage(this INavigationService navService)
    {
        navService.NavigateTo(typeof(SettingsPage).FullName!);
    }

    public static void NavigateToCreditsPage(this INavigationService navService)
    {
        navService.NavigateTo(typeof(CreditsPage).FullName!);
    }

    public static void NavigateToLicensePage(this INavigationService navService, string licenseText)
    {
        navService.NavigateTo(typeof(LicensePage).FullName!, new LicensePageParams(licenseText));
    }

    public static void NavigateToCreateChatPage(this INavigationService navService, string profileGuid,
        CreateChatType chatType = CreateChatType.ExtToExt)
    {
        navService.NavigateTo(typeof(ChatCreatePage).FullName!, new ChatCreatePageArgs(profileGuid, chatType));
    }

    public static void NavigateToChatPage(this INavigationService navService, string profileGuid, ChatId chatId,
        bool clearNavigation = false)
    {
        navService.NavigateTo(typeof(ChatMessagesPage).FullName!, 
            new ChatMessagesPageArgs(profileGuid, chatId), clearNavigation);
    }
    
    public static void NavigateToChatListPage(this INavigationService navService, bool clearNavigation = false)
    {
        navService.NavigateTo(typeof(ChatListPage).FullName!, null, true);
    }

    public static void NavigateToChatParticipantsPage(this INavigationService navService)
    {
        navService.NavigateTo(typeof(ChatParticipantsPage).FullName!);
    }
    
    public static void NavigateToChatSelectParticipantsPage(this INavigationService navService, string profileGuid,
        ChatId chatId, ImmutableArray<Contact> contacts)
    {
        navService.NavigateTo(typeof(ChatSelectParticipantsPage).FullName!, 
            new ChatSelectParticipantsArgs(profileGuid, chatId, contacts));
    }
    
    public static void NavigateToChatTransferPage(this INavigationService navService,
        ChatInfo chatInfo)
    {
        navService.NavigateTo(typeof(ChatTransferPage).FullName!, 
            new ChatTransferArgs(chatInfo.Guid, chatInfo.Id));
    }
    
    public static void NavigateToMessagesForwardPage(this INavigationService navService,
        IReadOnlyList<ChatMsgId> chatMsgIds, string prfileGuid)
    {
        navService.NavigateTo(typeof(ChatMessagesFrowardPage).FullName!,
            new ChatMessagesFrowardPageArgs(chatMsgIds, prfileGuid));
    }
}
