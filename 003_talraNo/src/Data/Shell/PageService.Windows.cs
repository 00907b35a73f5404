/*
 * Registers every XAML page with PageService through Configure, inside the body of a partial
 * method. On builds that lack this file, the partial method has no body, so its call compiles away
 * and no pages are registered there. Because it names the page types directly, a removed or
 * renamed page shows up here as a build error.
 */
using _talraNo.Data.CallForwarding.UI;
using _talraNo.Data.CallHistory.UI;
using _talraNo.Data.Chats.UI;
using _talraNo.Data.Conferences.UI;
using _talraNo.Data.Contacts.UI;
using _talraNo.Data.Credits;
using _talraNo.Data.Dialer.UI;
using _talraNo.Data.Extensions.UI;
using _talraNo.Data.Greeting.UI;
using _talraNo.Data.OverrideOfficeHours.UI;
using _talraNo.Data.Profiles.UI;
using _talraNo.Data.Recordings.UI;
using _talraNo.Data.Settings.UI;
using _talraNo.Data.Voicemail.UI;
using Microsoft.UI.Xaml.Controls;

namespace _talraNo.Data.Shell;

/// <summary>
/// The XAML pages PageService configures. It names the page types, so it builds only on Windows.
/// </summary>
public partial class PageService
{
    partial void ConfigurePages()
    {
        // The calls are grouped by area, and nothing in this file depends on their order.
        Configure<DialerPage>();

        Configure<SettingsMenuPage>();
        Configure<GeneralOptionsSettingsPage>();
        Configure<AudioOptionsSettingsPage>();
        Configure<IntegrationsSettingsPage>();
        Configure<HotkeysSettingsPage>();
        Configure<BehaviorOptionsSettingsPage>();
        Configure<TroubleshootingSettingsPage>();

        Configure<ProfileListPage>();

        // The GreetingPage class registered here carries the key computed in
        // NavigationServiceExt.Windows.cs.
        Configure<GreetingPage>();

        Configure<LoginPage>();

        Configure<ContactsPage>();
        Configure<ContactPage>();

        Configure<CallHistoryPage>();
        Configure<VoiceMailsPage>();
        // TeamPage comes from the Extensions.UI namespace.
        Configure<TeamPage>();

        Configure<AddContactPage>();

        Configure<CreditsPage>();
        Configure<LicensePage>();

        Configure<ChatListPage>();
        Configure<ChatCreatePage>();
        // The chat pages all come from Chats.UI.
        Configure<ChatCommunicationItemPage>();
        Configure<ChatNamePage>();
        Configure<ChatProviderPage>();
        Configure<ChatTransferPage>();
        Configure<ChatMessagesFrowardPage>();
        Configure<ChatMessagesPage>();
        Configure<ChatParticipantsPage>();
        Configure<ChatSelectParticipantsPage>();

        Configure<RecordingsPage>();

        Configure<CallForwardingSettingsPage>();
        Configure<CallForwardingActiveStatusSettingsPage>();
        Configure<CallForwardingInactiveStatusSettingsPage>();

        Configure<ConferenceMenuPage>();
        Configure<ConferencePage>();
        Configure<ConfListPage>();
        Configure<ScheduleConfPage>();
        Configure<AddConfParticipantsPage>();
        // CombinedEditCallFwPage belongs to Call Forwarding.UI, though it is registered among the
        // conference pages.
        Configure<CombinedEditCallFwPage>();

        // Registered from OverrideOfficeHours.UI, the namespace its navigation key also names.
        Configure<OverrideOfficeHoursSettingsPage>();
    }
}
