/*
 * Maps each app destination to a page key and an argument object, then hands both to
 * INavigationService.NavigateTo, so callers name a destination instead of building keys and
 * arguments themselves. Destinations that need no input pass null or use the shorter NavigateTo
 * overloads. The others bundle the caller's values into small args records that the target page
 * reads back. Several destinations share one key and are told apart by the argument type, as the
 * contact add and edit paths are. The settings and call-forwarding methods reject a null service
 * before they navigate.
 */
using _talraNo.Data.CallForwarding.UI;
using _talraNo.Data.Chats;
using _talraNo.Data.Chats.Messages;
using _talraNo.Data.Chats.UI;
using _talraNo.Data.Conferences;
using _talraNo.Data.Conferences.UI;
using _talraNo.Data.Contacts;
using _talraNo.Data.Contacts.UI;
using _talraNo.Data.Credits;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Greeting.UI;
using _talraNo.Data.OverrideOfficeHours.UI;
using _talraNo.Data.Profiles.UI;
using _talraNo.Data.Settings.UI;
using System.Collections.Immutable;

namespace _talraNo.Data.Shell;

public static partial class NavigationServiceExt
{
    /// <summary>
    /// Returns whatever NavigateTo reports. A CallNavigation is built only when a number is given.
    /// With a null number the name, voicemail and dialOnly values are dropped and the dialer opens
    /// with a null argument, so NavigateToDialer(name: "x") behaves like NavigateToDialer().
    /// </summary>
    public static bool NavigateToDialer(this INavigationService navService, string? number = null, string? name = null, bool voicemail = false, bool dialOnly = false)
    {
        CallNavigation? navigation = null;
        if (number != null)
        {
            navigation = new CallNavigation(name, number, voicemail, dialOnly);
        }
        return navService.NavigateTo(DialerPageKey, navigation, false);
    }

    public static void NavigateToContactPage(this INavigationService navService, Contact contact)
        => navService.NavigateTo(ContactPageKey, contact, false);

    /// <summary>
    /// Opens the contact editor with an empty contact created for the profile guid. It uses the
    /// same key as the edit overloads below, and the page receives a Contact in both cases.
    /// </summary>
    public static void NavigateToAddContactPage(this INavigationService navService, string guid)
        => navService.NavigateTo(AddContactPageKey, Contact.CreateNewContact(guid), false);

    public static void NavigateToProfilesListPage(this INavigationService navService)
        => navService.NavigateTo(ProfileListPageKey, null, false);

    public static void NavigateToGreetingsPage(this INavigationService navService)
        => navService.NavigateTo(GreetingPageKey, null, false);

    /// <summary>
    /// Sends an existing contact to the add-contact key, so editing and adding differ only in the
    /// contact that is passed.
    /// </summary>
    public static void NavigateToEditContactPage(this INavigationService navService, Contact contact)
        => navService.NavigateTo(AddContactPageKey, contact, false);

    /// <summary>
    /// Builds a new contact prefilled with the number, name and email, then opens it on the
    /// add-contact page.
    /// </summary>
    public static void NavigateToEditContactPage(this INavigationService navService, string guid, string number, bool compact = false, string? callId = null
        , string? name = null, string? email = null)
    {
        var contact = Contact.CreateNewContact(guid, number, name, email);
        // With compact true the page gets a CompactAddContactPageArgs that also carries callId.
        // Otherwise it gets the bare Contact, the same argument shape the other two contact
        // methods send, so the page must accept both types.
        var arg = compact ? new CompactAddContactPageArgs(contact, callId) : (object)contact;

        navService.NavigateTo(AddContactPageKey, arg, false);
    }

    public static void NavigateToLoginPage(this INavigationService navService)
        => navService.NavigateTo(LoginPageKey, null, false);

    public static void NavigateToCreditsPage(this INavigationService navService)
        => navService.NavigateTo(CreditsPageKey, null, false);

    public static void NavigateToLicensePage(this INavigationService navService, string licenseText)
        => navService.NavigateTo(LicensePageKey, new LicensePageParams(licenseText), false);

    public static void NavigateToCreateChatPage(this INavigationService navService, string profileGuid, CreateChatType chatType = CreateChatType.ExtToExt)
        => navService.NavigateTo(ChatCreatePageKey, new ChatCreatePageArgs(profileGuid, chatType), false);

    /// <summary>
    /// clearNavigation is passed straight through as NavigateTo's third argument.
    /// </summary>
    public static void NavigateToChatPage(this INavigationService navService, string profileGuid, ChatId chatId, bool clearNavigation = false)
        => navService.NavigateTo(ChatMessagesPageKey, new ChatMessagesPageArgs(profileGuid, chatId), clearNavigation);

    public static void NavigateToChatListPage(this INavigationService navService, bool clearNavigation = false)
        => navService.NavigateTo(ChatListPageKey, null, true);

    public static void NavigateToChatParticipantsPage(this INavigationService navService)
        => navService.NavigateTo(ChatParticipantsPageKey, null, false);

    public static void NavigateToChatSelectParticipantsPage(this INavigationService navService, string profileGuid, ChatId chatId, ImmutableArray<Contact> contacts)
        => navService.NavigateTo(ChatSelectParticipantsPageKey, new Chats.UI.ChatSelectParticipantsArgs(profileGuid, chatId, contacts), false);

    /// <summary>
    /// Only the chat's Guid and Id are forwarded, not the ChatInfo itself.
    /// </summary>
    public static void NavigateToChatTransferPage(this INavigationService navService, ChatInfo chatInfo)
        => navService.NavigateTo(ChatTransferPageKey, new ChatTransferArgs(chatInfo.Guid, chatInfo.Id), false);

    public static void NavigateToCallForwardingSettingsPage(this INavigationService navigationService)
    {
        // Extension methods can be invoked on a null receiver. This throws ArgumentNullException
        // naming the parameter before any navigation, whereas the methods without the check fail
        // with NullReferenceException at the NavigateTo call.
        ArgumentNullException.ThrowIfNull(navigationService);

        navigationService.NavigateTo(CallForwardingSettingsPageKey);
    }

    public static void NavigateToActiveStatusCallForwardingSettingsPage(this INavigationService navigationService, CallForwardingStatusSettingsArgs args)
    {
        ArgumentNullException.ThrowIfNull(navigationService);
        navigationService.NavigateTo(CallForwardingActiveStatusSettingsPageKey, args);
    }

    public static void NavigateToInactiveStatusCallForwardingSettingsPage(this INavigationService navigationService, CallForwardingStatusSettingsArgs args)
    {
        ArgumentNullException.ThrowIfNull(navigationService);
        navigationService.NavigateTo(CallForwardingInactiveStatusSettingsPageKey, args);
    }

    public static void NavigateToConferenceListPage(this INavigationService navService, bool clearNavigation = false)
        => navService.NavigateTo(ConfListPageKey, null, clearNavigation);

    public static void NavigateToConferencePage(this INavigationService navService, Conference conference)
    {
        // Flattens the conference into profile guid, id, schedule id and pin, so the conference
        // page gets only these values. conference must be non-null because its properties are read
        // before navigating.
        var args = new ConferencePageArgs(conference.ProfileGuid, conference.Id, conference.ScheduleId, conference.Pin);
        navService.NavigateTo(ConferencePageKey, args);
    }

    public static void NavigateToScheduleConferencePage(this INavigationService navService)
        => navService.NavigateTo(ScheduleConfPageKey, null);

    /// <summary>
    /// The caller-built args reach the page unchanged.
    /// </summary>
    public static void NavigateToAddConfParticipantsPage(this INavigationService navService, AddConfParticipantsVmArgs addConfParticipantsVmArgs)
        => navService.NavigateTo(AddConfParticipantsPageKey, addConfParticipantsVmArgs);

    public static void NavigateToSettingsMenuPage(this INavigationService navigationService)
    {
        ArgumentNullException.ThrowIfNull(navigationService);

        navigationService.NavigateTo(SettingsMenuPageKey);
    }

    public static void NavigateToGeneralOptionsSettingsPage(this INavigationService navigationService)
    {
        ArgumentNullException.ThrowIfNull(navigationService);

        navigationService.NavigateTo(GeneralOptionsSettingsPageKey);
    }

    public static void NavigateToAudioOptionsSettingsPage(this INavigationService navigationService)
    {
        ArgumentNullException.ThrowIfNull(navigationService);

        navigationService.NavigateTo(AudioOptionsSettingsPageKey);
    }

    public static void NavigateToIntegrationsSettingsPage(this INavigationService navigationService)
    {
        ArgumentNullException.ThrowIfNull(navigationService);

        navigationService.NavigateTo(IntegrationsSettingsPageKey);
    }

    public static void NavigateToHotkeysSettingsPage(this INavigationService navigationService)
    {
        ArgumentNullException.ThrowIfNull(navigationService);

        navigationService.NavigateTo(HotkeysSettingsPageKey);
    }

    public static void NavigateToBehaviorOptionsSettingsPage(this INavigationService navigationService)
    {
        ArgumentNullException.ThrowIfNull(navigationService);

        navigationService.NavigateTo(BehaviorOptionsSettingsPageKey);
    }

    public static void NavigateToTroubleshootingSettingsPage(this INavigationService navigationService)
    {
        ArgumentNullException.ThrowIfNull(navigationService);

        navigationService.NavigateTo(TroubleshootingSettingsPageKey);
    }

    public static void NavigateToOverrideOfficeHoursSettingsPage(this INavigationService navigationService)
    {
        ArgumentNullException.ThrowIfNull(navigationService);

        navigationService.NavigateTo(OverrideOfficeHoursSettingsPageKey);
    }
}
