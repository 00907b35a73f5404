/*
 * Declares the application's settings as static descriptors, each pairing a storage key with a
 * default value, and for enum settings a fixed list of enum-to-string pairs. The settings service
 * reads and writes them by key, so the key strings are what identify persisted values: changing a
 * key leaves any value saved under the old one unread. Enum and serialized descriptors go through
 * conversions on the descriptor before reaching storage. Settings at the end gathers descriptors
 * into one immutable list for code that handles settings generically.
 */
using _BRIVOLIA.Client.Util.Settings;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using _talraNo.Data.Shell.BLF;
using _talraNo.Integrations.ExternalApp;
using _talraNo.Themes;

namespace _talraNo.Data.Settings;

/// <summary>
/// All members are static and initialise once with the type, in declaration order; Settings is
/// declared last so that every field it references is already assigned when the list is built.
/// </summary>
internal class SettingsRegistry
{
    /// <summary>
    /// The service saves enum settings as the string from GetSettingValue and reads them back
    /// through ParseSettingValue; these pairs are the mapping the descriptor is built with, so
    /// editing a string on the right affects how previously saved values parse.
    /// </summary>
    public static readonly EnumSettingDescriptor<SelectedTheme> Theme = new(
        "app.selected_theme",
        SelectedTheme.Auto,
        [
            KeyValuePair.Create(SelectedTheme.Auto, "Auto"),
            KeyValuePair.Create(SelectedTheme.Light, "Light"),
            KeyValuePair.Create(SelectedTheme.Dark, "Dark")
        ]);

    /// <summary>
    /// Auto is the default here as for Theme, so a fresh install reads Auto until another language
    /// is saved.
    /// </summary>
    public static readonly EnumSettingDescriptor<SelectedLanguage> Language = new(
        "app.selected_language",
        SelectedLanguage.Auto,
        [
            KeyValuePair.Create(SelectedLanguage.Auto, "Auto"),
            KeyValuePair.Create(SelectedLanguage.En, "English"),
            KeyValuePair.Create(SelectedLanguage.Ru, "Russian"),
            KeyValuePair.Create(SelectedLanguage.De, "German")
        ]
    );

    /// <summary>
    /// The default is true, so this reads true until false is saved under this key.
    /// </summary>
    public static readonly BoolSettingDescriptor IsFirstAppStart = new("app.setup_auto_launch_on_first_start", true);
    public static readonly BoolSettingDescriptor TapiIntegration = new("app.integration.tapi.enabled", false);

    public static readonly EnumSettingDescriptor<SelectedBlfViewOption> BlfViewOption = new(
        "app.blf.view_option",
        SelectedBlfViewOption.Initials,
        [
            KeyValuePair.Create(SelectedBlfViewOption.Initials, "Initials"),
            KeyValuePair.Create(SelectedBlfViewOption.FullName, "FullName")
        ]
    );

    public static readonly StringSettingDescriptor CaptureDeviceGuid = new("app.media.dev.audio.capture_guid", string.Empty);
    public static readonly StringSettingDescriptor PlaybackDeviceGuid = new("app.media.dev.audio.playback_guid", string.Empty);

    public static readonly BoolSettingDescriptor EchoCancellation = new("app.media.echo_cancellation", false);

    public static readonly BoolSettingDescriptor HeadsetEntegrations = new("app.integration.headsets.enabled", false);

    public static readonly StringSettingDescriptor HeadsetEntegrationsPreferedDeviceId =
        new("app.integration.headsets.device_id", string.Empty);

    public static readonly BoolSettingDescriptor LaunchExternalApp = new("app.integration.launch_external.enabled", false);

    /// <summary>
    /// The default is a single string holding two percent-delimited tokens separated by a space;
    /// the service stores and returns it as plain text without interpreting it.
    /// </summary>
    public static readonly StringSettingDescriptor LaunchExternalAppParameters = new(
        "app.integration.launch_external.parameters",
        "%CallerNumber% %CallerDisplayName%"); 
    
    /// <summary>
    /// Connected is both the default and the first pair, and Ringing is the only other member
    /// mapped.
    /// </summary>
    public static readonly EnumSettingDescriptor<SelectedNotifyWhenCallStateOptions> NotifyWhenCallStateOption = new(
        "app.integration.launch_external.notify_condition",
        SelectedNotifyWhenCallStateOptions.Connected,
        [
            KeyValuePair.Create(SelectedNotifyWhenCallStateOptions.Connected, "Connected"),
            KeyValuePair.Create(SelectedNotifyWhenCallStateOptions.Ringing, "Ringing"),
        ]);

    public static readonly StringSettingDescriptor LaunchExternalAppPath =
        new("app.integration.launch_external.path", string.Empty);

    public static readonly BoolSettingDescriptor ShowBlfPanel = new("app.blf.enabled", true);
    public static readonly BoolSettingDescriptor ShowUnregisteredExtensions = new ("app.teams.show_unregistered_extensions", false);
    public static readonly BoolSettingDescriptor MuteRinger = new("app.call.mute_ringer", false);
    public static readonly BoolSettingDescriptor ReplacePlusEnabled = new("app.dial.replace_plus_enabled", false);
    public static readonly StringSettingDescriptor AudioDeviceId = new("app.integration.audio.device_id", string.Empty);
    /// <summary>
    /// The string "00" is returned even while ReplacePlusEnabled is at its default of false,
    /// because the two settings are stored under separate keys.
    /// </summary>
    public static readonly StringSettingDescriptor ReplacePlusWith = new("app.dial.replace_plus_with", "00");
    public static readonly BoolSettingDescriptor AutoAnswer = new("app.call.auto_answer", false);
    /// <summary>
    /// The prefix is a separate literal from the keys below, so renaming it without renaming the
    /// keys, or the reverse, leaves them no longer starting with it.
    /// </summary>
    public const string DebugSettingsPrefix = "app.debug";
    public static readonly BoolSettingDescriptor DebugSettingsActivated = new("app.debug.activated", false);
    public static readonly BoolSettingDescriptor VerboseLogging = new("app.debug.verbose_logging", false);

    public const string HotkeySettingsPrefix = "app.hotkey";
    /// <summary>
    /// Hotkey values pass through Serialize and DeSerialize; the null default is itself run through
    /// Serialize when the service builds a read stream.
    /// </summary>
    public static readonly SerializedSettingDescriptor<HotKeySetting> HotKeyAnswerCall = new("app.hotkey.answer_call", null);
    public static readonly SerializedSettingDescriptor<HotKeySetting> HotKeyBlindTransfer = new("app.hotkey.blind_transfer", null);
    public static readonly SerializedSettingDescriptor<HotKeySetting> HotKeyAttendedTransfer = new("app.hotkey.attended_transfer", null);
    public static readonly SerializedSettingDescriptor<HotKeySetting> HotKeyOpenDialpad = new("app.hotkey.open_dialpad", null);
    public static readonly SerializedSettingDescriptor<HotKeySetting> HotKeyHoldResume = new("app.hotkey.hold_resume", null);
    public static readonly SerializedSettingDescriptor<HotKeySetting> HotKeyDivertToVm = new("app.hotkey.divert_to_vm", null);
    public static readonly SerializedSettingDescriptor<HotKeySetting> HotKeyDecline = new("app.hotkey.decline", null);
    public static readonly BoolSettingDescriptor HotKeyEnabled = new("app.hotkey.enabled", false);
    /// <summary>
    /// This key is the only one here that does not begin with "app.".
    /// </summary>
    public static readonly StringSettingDescriptor SelectedPanelViewId = new("panel.view", "");
    /// <summary>
    /// The empty-array default is serialized the same way as stored values, so a fresh read goes
    /// through DeSerialize rather than returning the array directly.
    /// </summary>
    public static readonly SerializedSettingDescriptor<string[]> WondowsToRestore = new("app.windows", Array.Empty<string>());
    
    /// <summary>
    /// An int setting defaulting to 0, read through the int overloads of the service.
    /// </summary>
    public static readonly IntSettingDescriptor AcceptedLicenseVersion = new("app.license.accepted_version", 0);

    /// <summary>
    /// Being in this list is separate from being declared above: a new descriptor is included only
    /// when added here by hand.
    /// </summary>
    public static ImmutableList<ISettingDescriptor> Settings =
    [
        Theme,
        Language,
        IsFirstAppStart,
        CaptureDeviceGuid,
        PlaybackDeviceGuid,
        EchoCancellation,
        HeadsetEntegrations,
        HeadsetEntegrationsPreferedDeviceId,
        LaunchExternalApp,
        LaunchExternalAppParameters,
        NotifyWhenCallStateOption,
        ShowBlfPanel,
        ShowUnregisteredExtensions,
        MuteRinger,
        ReplacePlusEnabled,
        AudioDeviceId,
        ReplacePlusWith,
        AutoAnswer,
        HotKeyEnabled,
        HotKeyAnswerCall,
        HotKeyBlindTransfer,
        HotKeyAttendedTransfer,
        HotKeyOpenDialpad,
        HotKeyHoldResume,
        HotKeyDivertToVm,
        HotKeyDecline,
        DebugSettingsActivated,
        VerboseLogging,
        SelectedPanelViewId,
        WondowsToRestore,
        AcceptedLicenseVersion
    ];
}
