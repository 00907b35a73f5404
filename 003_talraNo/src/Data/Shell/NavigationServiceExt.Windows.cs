/*
 * Computes each page's navigation key from the page type itself, so renaming or moving a page
 * changes its key with no edit here. The global:: prefix keeps each type lookup from binding to a
 * same-named member of an enclosing namespace. The ! on FullName asserts non-null, which holds for
 * these ordinary non-generic, non-nested classes.
 */
namespace _talraNo.Data.Shell;

/// <summary>
/// The navigation key of each page: its type's full name. It names the XAML pages, so it builds only on Windows;
/// NavigationServiceExt.Keys.cs holds the same names for the other builds.
/// </summary>
public static partial class NavigationServiceExt
{
    /// <summary>
    /// typeof runs on each access; for a top-level class, the result is its namespace, a dot and
    /// the class name, the same text as the matching literal in the Keys partial.
    /// </summary>
    private static string AddConfParticipantsPageKey => typeof(global::_talraNo.Data.Conferences.UI.AddConfParticipantsPage).FullName!;
    private static string AddContactPageKey => typeof(global::_talraNo.Data.Contacts.UI.AddContactPage).FullName!;
    private static string AudioOptionsSettingsPageKey => typeof(global::_talraNo.Data.Settings.UI.AudioOptionsSettingsPage).FullName!;
    private static string BehaviorOptionsSettingsPageKey => typeof(global::_talraNo.Data.Settings.UI.BehaviorOptionsSettingsPage).FullName!;
    private static string CallForwardingActiveStatusSettingsPageKey => typeof(global::_talraNo.Data.CallForwarding.UI.CallForwardingActiveStatusSettingsPage).FullName!;
    private static string CallForwardingInactiveStatusSettingsPageKey => typeof(global::_talraNo.Data.CallForwarding.UI.CallForwardingInactiveStatusSettingsPage).FullName!;
    private static string CallForwardingSettingsPageKey => typeof(global::_talraNo.Data.CallForwarding.UI.CallForwardingSettingsPage).FullName!;
    private static string ChatCreatePageKey => typeof(global::_talraNo.Data.Chats.UI.ChatCreatePage).FullName!;
    private static string ChatListPageKey => typeof(global::_talraNo.Data.Chats.UI.ChatListPage).FullName!;
    /// <summary>
    /// The name is taken exactly as the type spells it, as the literal in the Keys partial must be.
    /// </summary>
    private static string ChatMessagesFrowardPageKey => typeof(global::_talraNo.Data.Chats.UI.ChatMessagesFrowardPage).FullName!;
    private static string ChatMessagesPageKey => typeof(global::_talraNo.Data.Chats.UI.ChatMessagesPage).FullName!;
    private static string ChatParticipantsPageKey => typeof(global::_talraNo.Data.Chats.UI.ChatParticipantsPage).FullName!;
    private static string ChatSelectParticipantsPageKey => typeof(global::_talraNo.Data.Chats.UI.ChatSelectParticipantsPage).FullName!;
    private static string ChatTransferPageKey => typeof(global::_talraNo.Data.Chats.UI.ChatTransferPage).FullName!;
    private static string CombinedEditCallFwPageKey => typeof(global::_talraNo.Data.CallForwarding.UI.CombinedEditCallFwPage).FullName!;
    private static string ConfListPageKey => typeof(global::_talraNo.Data.Conferences.UI.ConfListPage).FullName!;
    private static string ConferencePageKey => typeof(global::_talraNo.Data.Conferences.UI.ConferencePage).FullName!;
    private static string ContactPageKey => typeof(global::_talraNo.Data.Contacts.UI.ContactPage).FullName!;
    /// <summary>
    /// Credits and License pages live directly in the Credits namespace, so their keys carry no UI
    /// segment.
    /// </summary>
    private static string CreditsPageKey => typeof(global::_talraNo.Data.Credits.CreditsPage).FullName!;
    private static string DialerPageKey => typeof(global::_talraNo.Data.Dialer.UI.DialerPage).FullName!;
    private static string GeneralOptionsSettingsPageKey => typeof(global::_talraNo.Data.Settings.UI.GeneralOptionsSettingsPage).FullName!;
    /// <summary>
    /// Resolves to the GreetingPage class from Greeting.UI, so a namespace change there moves this
    /// key too.
    /// </summary>
    private static string GreetingPageKey => typeof(global::_talraNo.Data.Greeting.UI.GreetingPage).FullName!;
    private static string HotkeysSettingsPageKey => typeof(global::_talraNo.Data.Settings.UI.HotkeysSettingsPage).FullName!;
    private static string IntegrationsSettingsPageKey => typeof(global::_talraNo.Data.Settings.UI.IntegrationsSettingsPage).FullName!;
    private static string LicensePageKey => typeof(global::_talraNo.Data.Credits.LicensePage).FullName!;
    private static string LoginPageKey => typeof(global::_talraNo.Data.Profiles.UI.LoginPage).FullName!;
    private static string OverrideOfficeHoursSettingsPageKey => typeof(global::_talraNo.Data.OverrideOfficeHours.UI.OverrideOfficeHoursSettingsPage).FullName!;
    private static string ProfileListPageKey => typeof(global::_talraNo.Data.Profiles.UI.ProfileListPage).FullName!;
    private static string ScheduleConfPageKey => typeof(global::_talraNo.Data.Conferences.UI.ScheduleConfPage).FullName!;
    private static string SettingsMenuPageKey => typeof(global::_talraNo.Data.Settings.UI.SettingsMenuPage).FullName!;
    /// <summary>
    /// Each key is computed on demand, so nothing here runs before it is first used.
    /// </summary>
    private static string TroubleshootingSettingsPageKey => typeof(global::_talraNo.Data.Settings.UI.TroubleshootingSettingsPage).FullName!;
}
