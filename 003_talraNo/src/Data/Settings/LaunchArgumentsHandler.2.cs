using System.CommandLine;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Settings.UI;
using _talraNo.Data.Util;
using _talraNo.Integrations.ExternalApp;

namespace _talraNo.Data.Settings;

/// <summary>
/// Reads the process command line once at construction and stages every provided setting for
/// saving; invalid input is only logged and changes nothing.
/// </summary>
public sealed class LaunchArgumentsHandler : Activation.IStartupActions
{
    private readonly Serilog.ILogger _logger;
    private readonly _BRIVOLIA.Client.Util.Settings.ISettingsService _settingsService;
    private readonly RootCommand _rootCommand;

    public LaunchArgumentsHandler(
        ILoggerFactory loggerFactory,
        _BRIVOLIA.Client.Util.Settings.ISettingsService settingsService)
    {
        _logger = loggerFactory.Get<LaunchArgumentsHandler>();
        _settingsService = settingsService;
        _rootCommand = new RootCommand("BRIVOLIA CLI");
        // Parsing and saving happen inside the constructor, so creating this handler applies the
        // launch arguments immediately.
        BindToSettings();
    }

    private void BindToSettings()
    {
        // Each option must be added to the root command before Parse, or its token would be
        // reported as unrecognized.
        var resetOverrides = RegisterOption(GetResetOverridesOption());

        var hostUrl = RegisterOption(GetHostUrlOption());

        var echoCancellation = RegisterOption(GetEchoCancellationOption());

        var ringerVolume = RegisterOption(GetRingerVolumeOption());
        var microphoneGain = RegisterOption(GetMicGainOption());

        var isCrmEnabled = RegisterOption(GetCrmOption());
        var crmAction = RegisterOption(GetCrmActionOption());
        var crmExePath = RegisterOption(GetCrmExePathOption());
        var crmParamsToSend = RegisterOption(GetCrmParamsToSendOption());
        var crmNotifyWhen = RegisterOption(GetCrmNotifyWhenOption());
        var tapiIntegration = RegisterOption(GetTapiOption());

        var parseResult = _rootCommand.Parse(GetArgs());
        parseResult.Invoke();
        // Any single parse or validation error aborts the whole batch, so a bad value never leaves
        // settings half-applied.
        if (parseResult.Errors.Count > 0)
        {
            LogParsingErrors(parseResult.Errors);
            return;
        }

        // Saves are collected as cold observables and only run when the concatenated sequence is
        // subscribed below.
        var observables = new List<IObservable<Unit>>();

        var isResetOverridesProvided = parseResult.GetValue(resetOverrides);
        // Reset is staged before every other value, so explicitly given options are saved after
        // defaults and win over them.
        if (isResetOverridesProvided is true)
        {
            StageAllSettingsReset(observables);
        }

        var hostUrlValue = parseResult.GetValue(hostUrl);
        // Null means the option was absent; an empty string passes validation and is saved as
        // given.
        if (hostUrlValue is not null)
        {
            StageSettingSaving(SettingsRegistry.DefaultLoginHostUrl, hostUrlValue, observables);
        }

        var echoCancellationValue = parseResult.GetValue(echoCancellation);
        if (echoCancellationValue.HasValue)
        {
            StageSettingSaving(SettingsRegistry.EchoCancellation, echoCancellationValue.Value, observables);
        }

        int? ringerVolumeValue = parseResult.GetValue(ringerVolume);
        if (ringerVolumeValue.HasValue)
        {
            // The raw value was already checked against the supported list, so the conversion sees
            // only supported volumes.
            var ringerVolumeConverted = new RingerVolumeItem(ringerVolumeValue.Value);
            StageSettingSaving(
                SettingsRegistry.RingerVolume,
                ringerVolumeConverted.NormalizedPercentage,
                observables);
        }

        int? micGainValue = parseResult.GetValue(microphoneGain);
        if (micGainValue.HasValue)
        {
            var micGainConverted = new MicrophoneGainItem(micGainValue.Value);
            StageSettingSaving(SettingsRegistry.MicGian, micGainConverted.NormalizedPercentage, observables);
        }

        bool? isCrmEnabledValue = parseResult.GetValue(isCrmEnabled);
        if (isCrmEnabledValue.HasValue)
        {
            StageSettingSaving(SettingsRegistry.CrmIntegration, isCrmEnabledValue.Value, observables);
        }

        string? crmActionValue = parseResult.GetValue(crmAction);
        if (crmActionValue is not null)
        {
            // Validation already matched a name ignoring case, so this parse with ignoreCase true
            // cannot meet an unknown name.
            var crmActionParsed = Enum.Parse<CrmIntegrationAction>(crmActionValue, true);
            StageSettingSaving(SettingsRegistry.CrmIntegrationActionSetting, crmActionParsed, observables);
        }

        string? crmExePathValue = parseResult.GetValue(crmExePath);
        if (crmExePathValue is not null)
        {
            StageSettingSaving(SettingsRegistry.LaunchExternalAppPath, crmExePathValue, observables);
        }

        string? crmParamsToSendValue = parseResult.GetValue(crmParamsToSend);
        if (crmParamsToSendValue is not null)
        {
            StageSettingSaving(SettingsRegistry.LaunchExternalAppParameters, crmParamsToSendValue, observables);
        }

        string? crmNotifyWhenValue = parseResult.GetValue(crmNotifyWhen);
        if (crmNotifyWhenValue is not null)
        {
            var crmNotifyWhenParsed = Enum.Parse<SelectedNotifyWhenCallStateOptions>(crmNotifyWhenValue, true);
            StageSettingSaving(SettingsRegistry.NotifyWhenCallStateOption, crmNotifyWhenParsed, observables);
        }

        bool? tapiIntegrationValue = parseResult.GetValue(tapiIntegration);
        if (tapiIntegrationValue.HasValue)
        {
            StageSettingSaving(SettingsRegistry.TapiIntegration, tapiIntegrationValue.Value, observables);
        }

        // Concat runs the saves one after another in staging order; an error stops the remaining
        // saves and is logged.
        observables
            .Concat()
            .Subscribe(_ => { }, ex => _logger.Error(ex, "Failed to save launch argument setting"));
    }

    private Option<T> RegisterOption<T>(Option<T> option)
    {
        _rootCommand.Options.Add(option);
        return option;
    }

    private static string[] GetArgs()
    {
        // The first element is the executable path, not an argument.
        return Environment.GetCommandLineArgs().Skip(1).ToArray();
    }

    private void LogParsingErrors(IReadOnlyList<System.CommandLine.Parsing.ParseError> parseErrors)
    {
        foreach (var error in parseErrors)
        {
            _logger.Error("Failed to parse the launch argument: {ErrorMessage}", error.Message);
        }
    }

    private static Option<bool?> GetResetOverridesOption()
    {
        // Nullable so that absence gives null; only an explicit true triggers the reset.
        var resetOverrides = new Option<bool?>("--restore-defaults", "-R");
        resetOverrides.Description =
            "Restores all settings available through CLI to their default values. If other options are provided, they will be applied after defaults are restored.";

        return resetOverrides;
    }

    private static Option<string> GetHostUrlOption()
    {
        var hostUrl = new Option<string>("--host");
        hostUrl.Description = "Set the URL of the host (e.g., https://my3cxpbxurl.domain.tld).";
        hostUrl.Validators.Add(result =>
        {
            var value = result.GetValueOrDefault<string>();
            // Empty or null values skip validation and reach the saving step unchanged.
            if (value.IsNullOrEmpty())
            {
                return;
            }

            const int maxHostUrlLength = 255;
            if (value.Length > maxHostUrlLength)
            {
                result.AddError($"Host URL cannot be longer than {maxHostUrlLength} characters.");
                return;
            }

            // Requires an absolute URI, so a bare host name without a scheme is rejected.
            if (!Uri.IsWellFormedUriString(value, UriKind.Absolute))
            {
                result.AddError("Invalid host URL format.");
                return;
            }
        });

        return hostUrl;
    }

    private static Option<bool?> GetEchoCancellationOption()
    {
        // Nullable bool separates "not given" from an explicit false, which disables the feature.
        var echoCancellation = new Option<bool?>("--echo-cancellation", ["-e"]);
        echoCancellation.Description = "Enable or disable echo cancellation.";

        return echoCancellation;
    }

    private static Option<int?> GetRingerVolumeOption()
    {
        // The same list feeds both the help text and the validator, so they cannot disagree.
        var supportedVolumes = RingerVolumeHelper.SupportedVolumes;

        var ringerVolume = new Option<int?>("--ringer-volume", ["-r"]);
        ringerVolume.Description = $"Set the ringer volume. Supported values: {string.Join(", ", supportedVolumes)}.";
        ringerVolume.Validators.Add(result =>
        {
            int? value = result.GetValueOrDefault<int?>();
            if (!value.HasValue)
            {
                return;
            }

            if (!supportedVolumes.Contains(value.Value))
            {
                result.AddError("Invalid ringer volume.");
            }
        });

        return ringerVolume;
    }

    private static Option<int?> GetMicGainOption()
    {
        var supportedGains = MicrophoneGainHelper.SupportedGains;

        var microphoneGain = new Option<int?>("--mic-gain", ["-m"]);
        microphoneGain.Description = $"Set the microphone gain. Supported values: {string.Join(", ", supportedGains)}.";
        microphoneGain.Validators.Add(result =>
        {
            int? value = result.GetValueOrDefault<int?>();
            if (!value.HasValue)
            {
                return;
            }

            if (!supportedGains.Contains(value.Value))
            {
                result.AddError("Invalid microphone gain.");
            }
        });

        return microphoneGain;
    }

    private static Option<bool?> GetCrmOption()
    {
        var isCrmEnabled = new Option<bool?>("--crm");
        isCrmEnabled.Description = "Enable or disable CRM integration.";

        return isCrmEnabled;
    }

    private static Option<string> GetCrmActionOption()
    {
        string[] supportedValues =
            Enum.GetNames<CrmIntegrationAction>();

        var crmAction = new Option<string>("--crm-action");
        crmAction.Description = $"Set CRM integration action. Supported values: {string.Join(", ", supportedValues)}.";

        crmAction.Validators.Add(result =>
        {
            string? value = result.GetValueOrDefault<string>();
            if (value is null)
            {
                return;
            }

            // Case-insensitive so that any casing of an enum name is accepted.
            if (!supportedValues.Contains(value, StringComparer.OrdinalIgnoreCase))
            {
                result.AddError("Invalid action value.");
            }
        });

        return crmAction;
    }

    private static Option<string> GetCrmExePathOption()
    {
        // A 4096-character buffer including a terminator allows 4095 characters.
        const int maxExePathLength = 4095;

        var crmExePath = new Option<string>("--crm-exe-path");
        crmExePath.Description =
            "Set the path to the executable for CRM integration (e.g., C:\\Program Files\\App.exe).";
        crmExePath.Validators.Add(result =>
        {
            string? path = result.GetValueOrDefault<string>();
            if (path.IsNullOrEmpty())
            {
                return;
            }

            if (path.Length > maxExePathLength)
            {
                result.AddError($"Executable path cannot be longer than {maxExePathLength} characters.");
                return;
            }

            // Only rooted paths pass; a relative path such as App.exe is rejected, while
            // C:\App.exe is accepted.
            if (!Path.IsPathRooted(path))
            {
                result.AddError("Invalid executable path format.");
            }
        });

        return crmExePath;
    }

    private static Option<string> GetCrmParamsToSendOption()
    {
        const int maxParamsLength = 4095;

        var crmParamsToSend = new Option<string>("--crm-exe-params");
        crmParamsToSend.Description =
            "Set the parameters to send to the executable for CRM integration (e.g., %CallerName% %Number%).";
        crmParamsToSend.Validators.Add(result =>
        {
            // Despite the variable name, this holds the parameter string passed to the CRM
            // executable.
            string? path = result.GetValueOrDefault<string>();
            if (path.IsNullOrEmpty())
            {
                return;
            }

            if (path.Length > maxParamsLength)
            {
                result.AddError($"Parameters to send cannot be longer than {maxParamsLength} characters.");
            }
        });

        return crmParamsToSend;
    }

    private static Option<string> GetCrmNotifyWhenOption()
    {
        string[] supportedValues =
            Enum.GetNames<SelectedNotifyWhenCallStateOptions>();

        var crmNotifyWhen = new Option<string>("--crm-notify-when");
        crmNotifyWhen.Description =
            $"Set 'notify when' for CRM integration. Supported values: {string.Join(", ", supportedValues)}.";

        crmNotifyWhen.Validators.Add(result =>
        {
            string? value = result.GetValueOrDefault<string>();
            if (value is null)
            {
                return;
            }

            if (!supportedValues.Contains(value, StringComparer.OrdinalIgnoreCase))
            {
                result.AddError("Invalid notify when value.");
            }
        });

        return crmNotifyWhen;
    }

    private static Option<bool?> GetTapiOption()
    {
        var tapiIntegration = new Option<bool?>("--tapi");
        tapiIntegration.Description = "Enable or disable TAPI integration.";

        return tapiIntegration;
    }

    /// <summary>
    /// Covers every CLI setting.
    /// </summary>
    private void StageAllSettingsReset(List<IObservable<Unit>> observables)
    {
        StageSettingReset(SettingsRegistry.DefaultLoginHostUrl, observables);
        StageSettingReset(SettingsRegistry.EchoCancellation, observables);
        StageSettingReset(SettingsRegistry.RingerVolume, observables);
        StageSettingReset(SettingsRegistry.MicGian, observables);
        StageSettingReset(SettingsRegistry.CrmIntegration, observables);
        StageSettingReset(SettingsRegistry.CrmIntegrationActionSetting, observables);
        StageSettingReset(SettingsRegistry.LaunchExternalAppPath, observables);
        StageSettingReset(SettingsRegistry.LaunchExternalAppParameters, observables);
        StageSettingReset(SettingsRegistry.NotifyWhenCallStateOption, observables);
        StageSettingReset(SettingsRegistry.TapiIntegration, observables);
    }

    private void StageSettingSaving<T>(
        _BRIVOLIA.Client.Util.Settings.ISettingDescriptor<T> descriptor,
        T value,
        List<IObservable<Unit>> observables)
    {
        // Only stores the pending save; nothing is written until the list is subscribed.
        observables.Add(_settingsService.Save(descriptor, value));
    }

    private void StageSettingReset<T>(_BRIVOLIA.Client.Util.Settings.ISettingDescriptor<T> descriptor,
        List<IObservable<Unit>> observables)
    {
        observables.Add(_settingsService.RestoreDefault(descriptor));
    }
}
