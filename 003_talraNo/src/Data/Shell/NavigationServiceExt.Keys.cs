/*
 * Supplies each page's navigation key as a literal string, for builds where the XAML page types
 * are not compiled. Each literal must match, character for character, the full type name that
 * NavigationServiceExt.Windows.cs computes under the same property name, or keys differ between
 * builds. A page renamed or moved to another namespace needs its string changed here by hand.
 */
namespace _talraNo.Data.Shell;

/// <summary>
/// The navigation key of each page off Windows, where the XAML pages do not build: the full name of the page
/// type, the same key NavigationServiceExt.Windows.cs takes from the type itself.
/// </summary>
public static partial class NavigationServiceExt
{
    /// <summary>
    /// Expression-bodied properties give the same member shape as the Windows partial, so callers
    /// compile against either one.
    /// </summary>
    private static string AddConfParticipantsPageKey => "_talraNo.Data.Conferences.UI.AddConfParticipantsPage";
    private static string AddContactPageKey => "_talraNo.Data.Contacts.UI.AddContactPage";
    private static string AudioOptionsSettingsPageKey => "_talraNo.Data.Settings.UI.AudioOptionsSettingsPage";
    private static string BehaviorOptionsSettingsPageKey => "_talraNo.Data.Settings.UI.BehaviorOptionsSettingsPage";
    private static string CallForwardingActiveStatusSettingsPageKey => "_talraNo.Data.CallForwarding.UI.CallForwardingActiveStatusSettingsPage";
    private static string CallForwardingInactiveStatusSettingsPageKey => "_talraNo.Data.CallForwarding.UI.CallForwardingInactiveStatusSettingsPage";
    private static string CallForwardingSettingsPageKey => "_talraNo.Data.CallForwarding.UI.CallForwardingSettingsPage";
    private static string ChatCreatePageKey => "_talraNo.Data.Chats.UI.ChatCreatePage";
    private static string ChatListPageKey => "_talraNo.Data.Chats.UI.ChatListPage";
    /// <summary>
    /// The key spells the page name exactly as its type does.
    /// </summary>
    private static string ChatMessagesFrowardPageKey => "_talraNo.Data.Chats.UI.ChatMessagesFrowardPage";
    private static string ChatMessagesPageKey => "_talraNo.Data.Chats.UI.ChatMessagesPage";
    private static string ChatParticipantsPageKey => "_talraNo.Data.Chats.UI.ChatParticipantsPage";
    private static string ChatSelectParticipantsPageKey => "_talraNo.Data.Chats.UI.ChatSelectParticipantsPage";
    private static string ChatTransferPageKey => "_talraNo.Data.Chats.UI.ChatTransferPage";
    private static string CombinedEditCallFwPageKey => "_talraNo.Data.CallForwarding.UI.CombinedEditCallFwPage";
    private static string ConfListPageKey => "_talraNo.Data.Conferences.UI.ConfListPage";
    private static string ConferencePageKey => "_talraNo.Data.Conferences.UI.ConferencePage";
    private static string ContactPageKey => "_talraNo.Data.Contacts.UI.ContactPage";
    /// <summary>
    /// Credits pages sit directly in the Credits namespace, with no UI segment, matching their
    /// types.
    /// </summary>
    private static string CreditsPageKey => "_talraNo.Data.Credits.CreditsPage";
    private static string DialerPageKey => "_talraNo.Data.Dialer.UI.DialerPage";
    private static string GeneralOptionsSettingsPageKey => "_talraNo.Data.Settings.UI.GeneralOptionsSettingsPage";
    /// <summary>
    /// Matches the GreetingPage class declared in Greeting.UI.
    /// </summary>
    private static string GreetingPageKey => "_talraNo.Data.Greeting.UI.GreetingPage";
    private static string HotkeysSettingsPageKey => "_talraNo.Data.Settings.UI.HotkeysSettingsPage";
    private static string IntegrationsSettingsPageKey => "_talraNo.Data.Settings.UI.IntegrationsSettingsPage";
    private static string LicensePageKey => "_talraNo.Data.Credits.LicensePage";
    private static string LoginPageKey => "_talraNo.Data.Profiles.UI.LoginPage";
    private static string OverrideOfficeHoursSettingsPageKey => "_talraNo.Data.OverrideOfficeHours.UI.OverrideOfficeHoursSettingsPage";
    private static string ProfileListPageKey => "_talraNo.Data.Profiles.UI.ProfileListPage";
    private static string ScheduleConfPageKey => "_talraNo.Data.Conferences.UI.ScheduleConfPage";
    private static string SettingsMenuPageKey => "_talraNo.Data.Settings.UI.SettingsMenuPage";
    /// <summary>
    /// As with every key here, the text is only checked against the page type by the Windows build,
    /// not by this one.
    /// </summary>
    private static string TroubleshootingSettingsPageKey => "_talraNo.Data.Settings.UI.TroubleshootingSettingsPage";
}
