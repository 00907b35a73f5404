/*
 * Declares each persisted application setting as a shared static descriptor that pairs a dotted
 * storage key with a default value. Enum descriptors also carry the allowed members, each paired
 * with a string. Complex values carry a System.Text.Json source-generated type info from
 * SettingsJsonContext for serialization. The Settings list at the end gathers a subset of these
 * descriptors, and two prefix constants mark the leading key segment shared by the debug and
 * hotkey settings.
 */
using _talraNo.Data.Extensions.Enums;
using _talraNo.Data.Panel;
using _talraNo.Data.Shell.BLF;
using _talraNo.Integrations.ExternalApp;
using _talraNo.Platform;
using _talraNo.Themes;
using _BRIVOLIA.Client.Util.Settings;
using System.Collections.Immutable;

namespace _talraNo.Data.Settings;

/// <summary>
/// Holds only static members, so callers use the fields directly and never need an instance.
/// </summary>
internal sealed class SettingsRegistry
{
    // General

    public static readonly EnumSettingDescriptor<SelectedTheme> Theme = new ("app.selected_theme", SelectedTheme.Auto,
        [
            new (SelectedTheme.Auto, "Auto"),
            new (SelectedTheme.Light, "Light"),
            new (SelectedTheme.Dark, "Dark"),
        ]);
    /// <summary>
    /// The default, Auto, is also in the allowed list, so a value that was never stored still
    /// matches one of the listed members.
    /// </summary>
    public static readonly EnumSettingDescriptor<SelectedLanguage> Language = new ("app.selected_language", SelectedLanguage.Auto,
        [
            new (SelectedLanguage.Auto, "Auto"),
            new (SelectedLanguage.En, "English"),
            new (SelectedLanguage.Ru, "Russian"),
            new (SelectedLanguage.De, "German"),
        ]);
    /// <summary>
    /// Defaults to true, so the flag reads true until something writes false under this key.
    /// </summary>
    public static readonly BoolSettingDescriptor IsFirstAppStart = new ("app.setup_auto_launch_on_first_start", true);

    // Integrations

    public static readonly BoolSettingDescriptor TapiIntegration = new ("app.integration.tapi.enabled", false);

    // Blf

    public static readonly EnumSettingDescriptor<SelectedBlfViewOption> BlfViewOption = new ("app.blf.view_option", SelectedBlfViewOption.Initials,
        [
            new (SelectedBlfViewOption.Initials, "Initials"),
            new (SelectedBlfViewOption.FullName, "FullName"),
        ]);

    // Audio

    public static readonly StringSettingDescriptor CaptureDeviceGuid = new ("app.media.dev.audio.capture_guid", string.Empty);
    /// <summary>
    /// The GUID string settings live beside the serialized device descriptors below under separate
    /// keys, so updating one does not change the other.
    /// </summary>
    public static readonly StringSettingDescriptor PlaybackDeviceGuid = new ("app.media.dev.audio.playback_guid", string.Empty);
    /// <summary>
    /// Stores the whole MediaDeviceDescriptor as JSON through the source-generated type info, with
    /// MediaDeviceDescriptor.Default used when nothing is stored.
    /// </summary>
    public static readonly SerializedSettingDescriptor<MediaDeviceDescriptor> CaptureDevice = new ("app.media.dev.audio.capture_dev", MediaDeviceDescriptor.Default, SettingsJsonContext.Default.MediaDeviceDescriptor);
    public static readonly SerializedSettingDescriptor<MediaDeviceDescriptor> PlaybackDevice = new ("app.media.dev.audio.playback_dev", MediaDeviceDescriptor.Default, SettingsJsonContext.Default.MediaDeviceDescriptor);
    /// <summary>
    /// Off by default, so echo cancellation stays disabled until enabled explicitly.
    /// </summary>
    public static readonly BoolSettingDescriptor EchoCancellation = new ("app.media.echo_cancellation", false);
    /// <summary>
    /// Defaults to 1f, like RingerVolume.
    /// </summary>
    public static readonly FloatSettingDescriptor MicGian = new ("app.media.mic_gain", 1f);
    public static readonly FloatSettingDescriptor RingerVolume = new ("app.media.ringer_volume", 1f);
    /// <summary>
    /// Uses the same JSON type info as the capture and playback devices but sits under the
    /// app.media.dev key segment without the audio part.
    /// </summary>
    public static readonly SerializedSettingDescriptor<MediaDeviceDescriptor> RingerDevice = new ("app.media.dev.ringer_dev", MediaDeviceDescriptor.Default, SettingsJsonContext.Default.MediaDeviceDescriptor);
    /// <summary>
    /// The key sits under app.integration.audio, not app.media like RingerDevice, so the two ringer
    /// settings are stored in different key groups.
    /// </summary>
    public static readonly StringSettingDescriptor RingerDeviceId = new ("app.integration.audio.device_id", string.Empty);
    public static readonly BoolSettingDescriptor HeadsetIntegrations = new ("app.integration.headsets.enabled", false);
    /// <summary>
    /// Empty by default, meaning no preferred headset device id is stored.
    /// </summary>
    public static readonly StringSettingDescriptor HeadsetIntegrationsPreferedDeviceId = new ("app.integration.headsets.device_id", string.Empty);

    // Crm and launching external app integrations

    public static readonly BoolSettingDescriptor CrmIntegration = new ("app.integration.crm", false);
    /// <summary>
    /// Defaults to OpenBrowser, the first of the two listed actions.
    /// </summary>
    public static readonly EnumSettingDescriptor<CrmIntegrationAction> CrmIntegrationActionSetting = new ("app.integration.crm.action", CrmIntegrationAction.OpenBrowser,
        [
            new (CrmIntegrationAction.OpenBrowser, "OpenBrowser"),
            new (CrmIntegrationAction.OpenApp, "OpenApp"),
        ]);
    /// <summary>
    /// This enable flag is not part of the Settings list, while the path, parameters and notify
    /// condition below are.
    /// </summary>
    public static readonly BoolSettingDescriptor LaunchExternalApp = new ("app.integration.launch_external.enabled", false);
    /// <summary>
    /// The default holds two percent-delimited tokens separated by a space.
    /// </summary>
    public static readonly StringSettingDescriptor LaunchExternalAppParameters = new ("app.integration.launch_external.parameters", "%CallerNumber% %CallerDisplayName%");
    /// <summary>
    /// Defaults to Connected, the first of the two listed options.
    /// </summary>
    public static readonly EnumSettingDescriptor<SelectedNotifyWhenCallStateOptions> NotifyWhenCallStateOption = new ("app.integration.launch_external.notify_condition", SelectedNotifyWhenCallStateOptions.Connected,
        [
            new (SelectedNotifyWhenCallStateOptions.Connected, "Connected"),
            new (SelectedNotifyWhenCallStateOptions.Ringing, "Ringing"),
        ]);
    /// <summary>
    /// Empty by default, so no executable path is set until one is written.
    /// </summary>
    public static readonly StringSettingDescriptor LaunchExternalAppPath = new ("app.integration.launch_external.path", string.Empty);

    // Extensions

    public static readonly BoolSettingDescriptor ShowBlfPanel = new ("app.blf.enabled", true);
    /// <summary>
    /// Both extension display settings below are in the Settings list, in the Extensions group.
    /// </summary>
    public static readonly BoolSettingDescriptor ShowUnregisteredExtensions = new ("app.teams.show_unregistered_extensions", false);
    /// <summary>
    /// Defaults to NumberAscending, the first of the two listed sort orders.
    /// </summary>
    public static readonly EnumSettingDescriptor<ItemSortOrder> ExtensionsOrder = new ("app.teams.extensions_sort_order", ItemSortOrder.NumberAscending,
        [
            new (ItemSortOrder.NumberAscending, "NumberAscending"),
            new (ItemSortOrder.NameAscending, "NameAscending"),
        ]);

    // Other stuff

    public static readonly BoolSettingDescriptor MuteRinger = new ("app.call.mute_ringer", false);
    /// <summary>
    /// The flag and the replacement string are separate keys, so the "00" default stays stored
    /// whether or not the flag is on.
    /// </summary>
    public static readonly BoolSettingDescriptor ReplacePlusEnabled = new ("app.dial.replace_plus_enabled", false);
    /// <summary>
    /// Defaults to "00".
    /// </summary>
    public static readonly StringSettingDescriptor ReplacePlusWith = new ("app.dial.replace_plus_with", "00");
    /// <summary>
    /// Off by default.
    /// </summary>
    public static readonly BoolSettingDescriptor AutoAnswer = new ("app.call.auto_answer", false);
    public static readonly BoolSettingDescriptor StopMedia = new ("app.call.stop_media", false);
    /// <summary>
    /// Off by default, like the other call settings above it.
    /// </summary>
    public static readonly BoolSettingDescriptor FocusOnIncomingCall = new ("app.call.focus_on_incoming", false);

    // Debugging and tracing

    public static readonly BoolSettingDescriptor DebugSettingsActivated = new ("app.debug.activated", false);
    /// <summary>
    /// Each debug key starts with the DebugSettingsPrefix value "app.debug".
    /// </summary>
    public static readonly BoolSettingDescriptor VerboseLogging = new ("app.debug.verbose_logging", false);
    public static readonly BoolSettingDescriptor EmulateBlacklisting = new ("app.debug.emulate_blacklisting", false);
    /// <summary>
    /// Off by default, like the other debug flags.
    /// </summary>
    public static readonly BoolSettingDescriptor VceTnlTraces = new ("app.debug.vce_and_tnl_traces", false);

    // Hotkeys

    public static readonly SerializedSettingDescriptor<HotKeySetting?> HotKeyToggleBlacklistingEmulation = new ("app.hotkey.toggle_blacklisting_emulation", null, SettingsJsonContext.Default.HotKeySetting);
    /// <summary>
    /// The nullable type with a null default means no key combination is bound until one is stored.
    /// </summary>
    public static readonly SerializedSettingDescriptor<HotKeySetting?> HotKeyAnswerCall = new ("app.hotkey.answer_call", null, SettingsJsonContext.Default.HotKeySetting);
    public static readonly SerializedSettingDescriptor<HotKeySetting?> HotKeyBlindTransfer = new ("app.hotkey.blind_transfer", null, SettingsJsonContext.Default.HotKeySetting);
    public static readonly SerializedSettingDescriptor<HotKeySetting?> HotKeyAttendedTransfer = new ("app.hotkey.attended_transfer", null, SettingsJsonContext.Default.HotKeySetting);
    public static readonly SerializedSettingDescriptor<HotKeySetting?> HotKeyOpenDialpad = new ("app.hotkey.open_dialpad", null, SettingsJsonContext.Default.HotKeySetting);
    public static readonly SerializedSettingDescriptor<HotKeySetting?> HotKeyHoldResume = new ("app.hotkey.hold_resume", null, SettingsJsonContext.Default.HotKeySetting);
    public static readonly SerializedSettingDescriptor<HotKeySetting?> HotKeyDivertToVm = new ("app.hotkey.divert_to_vm", null, SettingsJsonContext.Default.HotKeySetting);
    public static readonly SerializedSettingDescriptor<HotKeySetting?> HotKeyDecline = new ("app.hotkey.decline", null, SettingsJsonContext.Default.HotKeySetting);
    /// <summary>
    /// Its key is under the app.hotkey prefix even though the field name lacks HotKey, and it is
    /// not in the Settings list.
    /// </summary>
    public static readonly SerializedSettingDescriptor<HotKeySetting?> CopyFromClipboard = new ("app.hotkey.copy_from_clipboard", null, SettingsJsonContext.Default.HotKeySetting);
    /// <summary>
    /// A plain boolean rather than serialized JSON, defaulting to false.
    /// </summary>
    public static readonly BoolSettingDescriptor HotKeyEnabled = new ("app.hotkey.enabled", false);
    /// <summary>
    /// Matches the leading segment of the four app.debug keys above.
    /// </summary>
    public const string DebugSettingsPrefix = "app.debug";

    /// <summary>
    /// Matches the leading segment of every app.hotkey key, including app.hotkey.enabled and the
    /// copy_from_clipboard key.
    /// </summary>
    public const string HotkeySettingsPrefix = "app.hotkey";

    // Hidden

    public static readonly IntSettingDescriptor SelectedPanelViewId = new ("panel.view", PanelNavigationItem.DefaultId);
    /// <summary>
    /// Defaults to an empty array, meaning no column sizes are stored.
    /// </summary>
    public static readonly SerializedSettingDescriptor<double[]> PanelCallsColumnSizes = new ("panel.calls.layout", [], SettingsJsonContext.Default.DoubleArray);
    /// <summary>
    /// Defaults to an empty array, so no window names are listed to restore.
    /// </summary>
    public static readonly SerializedSettingDescriptor<string[]> WindowsToRestore = new ("app.windows", [], SettingsJsonContext.Default.StringArray);
    public static readonly BoolSettingDescriptor AlwaysOnTop = new ("app.window.always_on_top", false);
    /// <summary>
    /// Defaults to 0 until an accepted version is written.
    /// </summary>
    public static readonly IntSettingDescriptor AcceptedLicenseVersion = new ("app.license.accepted_version", 0);
    /// <summary>
    /// Empty by default and not included in the Settings list.
    /// </summary>
    public static readonly StringSettingDescriptor DefaultLoginHostUrl = new ("app.login.host_url", string.Empty);

    /// <summary>
    /// Static field initializers run in textual order, so this list must stay below every
    /// descriptor it names; moved above them, it would capture null entries. It leaves out
    /// TapiIntegration, BlfViewOption, the serialized device descriptors, LaunchExternalApp, two
    /// hotkeys, AlwaysOnTop and DefaultLoginHostUrl. The field is static but not readonly, so it
    /// can be reassigned.
    /// </summary>
    public static ImmutableList<ISettingDescriptor> Settings =
    [
        // General
        Theme,
        Language,
        IsFirstAppStart,
        // Audio
        CaptureDeviceGuid,
        PlaybackDeviceGuid,
        EchoCancellation,
        MicGian,
        RingerVolume,
        // Integrations
        HeadsetIntegrations,
        HeadsetIntegrationsPreferedDeviceId,
        CrmIntegration,
        CrmIntegrationActionSetting,
        LaunchExternalAppPath,
        LaunchExternalAppParameters,
        NotifyWhenCallStateOption,
        // Extensions
        ShowBlfPanel,
        ShowUnregisteredExtensions,
        ExtensionsOrder,
        // Others
        MuteRinger,
        ReplacePlusEnabled,
        RingerDeviceId,
        ReplacePlusWith,
        AutoAnswer,
        FocusOnIncomingCall,
        StopMedia,
        // Hotkeys
        HotKeyEnabled,
        HotKeyAnswerCall,
        HotKeyBlindTransfer,
        HotKeyAttendedTransfer,
        HotKeyOpenDialpad,
        HotKeyHoldResume,
        HotKeyDivertToVm,
        HotKeyDecline,
        // Debugging and tracing
        DebugSettingsActivated,
        VerboseLogging,
        EmulateBlacklisting,
        VceTnlTraces,
        // Hidden
        SelectedPanelViewId,
        PanelCallsColumnSizes,
        WindowsToRestore,
        AcceptedLicenseVersion,
    ];
}
