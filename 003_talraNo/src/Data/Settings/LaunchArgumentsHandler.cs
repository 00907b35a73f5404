/*
 * Reads the process's command-line options once, at construction, and writes the options that were
 * given into the persisted settings. BindToSettings registers every option on a root command and
 * parses the arguments once. On any parse error it logs the errors and changes nothing. Otherwise
 * it turns each supplied option into a save observable and runs them in order through Concat, with
 * the restore-defaults resets placed first. Each option factory attaches its own validators, so
 * malformed or unsupported values become parse errors instead of reaching the settings service.
 */
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Activation;
using _talraNo.Data.Profiles.UI;
using _talraNo.Data.Settings.UI;
using _talraNo.Data.Util;
using _talraNo.Integrations.ExternalApp;
using System.Collections.Immutable;
using System.CommandLine;
using System.CommandLine.Parsing;
using System.Reactive;
using System.Reactive.Linq;

namespace _talraNo.Data.Settings;

public sealed class LaunchArgumentsHandler : IStartupActions
{
    /// <summary>
    /// Root command that RegisterOption fills; the typed option handles returned alongside it are
    /// what the parse result is later queried with.
    /// </summary>
    private readonly RootCommand _rootCommand;
    private readonly Serilog.ILogger _logger;
    private readonly ISettingsService _settingsService;

    /// <summary>
    /// Public entry point: passes the process's own arguments, minus the executable path, to the
    /// internal constructor.
    /// </summary>
    public LaunchArgumentsHandler(ILoggerFactory loggerFactory, ISettingsService settingsService)
        : this(loggerFactory, settingsService, GetArgs())
    {
    }

    /// <summary>
    /// Parses the given arguments in place of the process's own.
    /// </summary>
    internal LaunchArgumentsHandler(ILoggerFactory loggerFactory, ISettingsService settingsService, string[] args)
    {
        _logger = loggerFactory.Get<LaunchArgumentsHandler>();
        _settingsService = settingsService;
        _rootCommand = new RootCommand("BRIVOLIA CLI");
        // All parsing and staging of saves happens here during construction, so the logger and
        // settings service must be assigned before this call.
        BindToSettings(args);
    }

    private void BindToSettings(string[] args)
    {
        // Each factory builds a fresh option; the handle kept here is the key result.GetValue uses
        // to read that option's value after parsing.
        var restoreDefaults = RegisterOption(GetResetOverridesOption());
        var hostUrlOption = RegisterOption(GetHostUrlOption());
        var echoCancellationOption = RegisterOption(GetEchoCancellationOption());
        var ringer = RegisterOption(GetRingerVolumeOption());
        var mic = RegisterOption(GetMicGainOption());
        var crmOption = RegisterOption(GetCrmOption());
        var action = RegisterOption(GetCrmActionOption());
        var exePath = RegisterOption(GetCrmExePathOption());
        var paramsToSend = RegisterOption(GetCrmParamsToSendOption());
        var notifyWhen = RegisterOption(GetCrmNotifyWhenOption());
        var tapiOption = RegisterOption(GetTapiOption());

        // Parsing also runs the validators attached to the options, so range, length and format
        // checks end up in result.Errors.
        var result = _rootCommand.Parse(args);
        result.Invoke();

        // One error anywhere discards the whole command line: with '--echo-cancellation true
        // --ringer-volume' and an unsupported volume, echo cancellation is not saved either.
        if (result.Errors.Count > 0)
        {
            LogParsingErrors(result.Errors);
            return;
        }

        // Saves are collected rather than run on the spot; their order in this list is the order
        // in which Concat later subscribes to them.
        var observables = new List<IObservable<Unit>>();

        // The 'is true' test treats both an absent option (null) and an explicit false as no
        // reset.
        var doRestoreDefaults = result.GetValue(restoreDefaults);
        if (doRestoreDefaults is true)
        {
            // Staged before any other option so that, as the option's description says, explicit
            // values given with it are applied after the resets.
            StageAllSettingsReset(observables);
        }

        var hostUrl = result.GetValue(hostUrlOption);
        // Null means the option was absent; an explicitly empty string passes the validator and is
        // saved as given.
        if (hostUrl is not null)
        {
            StageSettingSaving(SettingsRegistry.DefaultLoginHostUrl, hostUrl, observables);
        }

        var echoCancellation = result.GetValue(echoCancellationOption);
        if (echoCancellation is not null)
        {
            StageSettingSaving(SettingsRegistry.EchoCancellation, echoCancellation.Value, observables);
        }

        var ringerVolume = result.GetValue(ringer);
        if (ringerVolume is not null)
        {
            // The setting stores the item's NormalizedPercentage, not the raw command-line number;
            // the validator has already limited the raw number to the supported volumes.
            var rvi = new RingerVolumeItem(ringerVolume.Value);
            StageSettingSaving(SettingsRegistry.RingerVolume, rvi.NormalizedPercentage, observables);
        }

        var micGain = result.GetValue(mic);
        if (micGain is not null)
        {
            // Same conversion as the ringer volume, using the microphone gain item's normalized
            // percentage.
            var mgi = new MicrophoneGainItem(micGain.Value);
            StageSettingSaving(SettingsRegistry.MicGian, mgi.NormalizedPercentage, observables);
        }

        var crm = result.GetValue(crmOption);
        if (crm is not null)
        {
            StageSettingSaving(SettingsRegistry.CrmIntegration, crm.Value, observables);
        }

        var act = result.GetValue(action);
        if (act is not null)
        {
            // Case-insensitive parsing matches the validator's OrdinalIgnoreCase check against the
            // enum names, so any value that gets here parses; numeric strings never get here
            // because the validator accepts names only.
            var crmIntegrationAction = Enum.Parse<CrmIntegrationAction>(act, true);
            StageSettingSaving(SettingsRegistry.CrmIntegrationActionSetting, crmIntegrationAction, observables);
        }

        var exe = result.GetValue(exePath);
        if (exe is not null)
        {
            StageSettingSaving(SettingsRegistry.LaunchExternalAppPath, exe, observables);
        }

        var paramsToFeed = result.GetValue(paramsToSend);
        if (paramsToFeed is not null)
        {
            StageSettingSaving(SettingsRegistry.LaunchExternalAppParameters, paramsToFeed, observables);
        }

        var notifyWhenSetting = result.GetValue(notifyWhen);
        if (notifyWhenSetting is not null)
        {
            // Uses the same case-insensitive name lookup as the CRM action.
            var selectedNotifyWhenCallStateOptions = Enum.Parse<SelectedNotifyWhenCallStateOptions>(notifyWhenSetting, true);
            StageSettingSaving(SettingsRegistry.NotifyWhenCallStateOption, selectedNotifyWhenCallStateOptions, observables);
        }

        var tapi = result.GetValue(tapiOption);
        if (tapi is not null)
        {
            StageSettingSaving(SettingsRegistry.TapiIntegration, tapi.Value, observables);
        }

        // Concat subscribes to each staged save only after the previous one completes. A failing
        // save is logged and ends the sequence, so the saves after it are not attempted. With no
        // options given the list is empty and nothing is saved. The subscription is not kept.
        observables.Concat().Subscribe(
            _ => { },
            ex => _logger.Error(ex, "Failed to save launch argument setting"));
    }

    /// <summary>
    /// Adds the option to the root command so the parser recognises it, and returns the same
    /// instance so the caller can read its value from the parse result.
    /// </summary>
    private Option<T> RegisterOption<T>(Option<T> option)
    {
        _rootCommand.Options.Add(option);
        return option;
    }

    /// <summary>
    /// GetCommandLineArgs puts the executable path first; skipping it leaves only the user's
    /// arguments, which is what Parse expects.
    /// </summary>
    private static string[] GetArgs() =>
        [.. Environment.GetCommandLineArgs().Skip(1)];

    /// <summary>
    /// Logs one entry per parse error, with the parser's own message.
    /// </summary>
    private void LogParsingErrors(IReadOnlyList<ParseError> parseErrors)
    {
        foreach (var parseError in parseErrors)
        {
            _logger.Error("Failed to parse the launch argument: {ErrorMessage}", parseError.Message);
        }
    }

    private static Option<bool?> GetResetOverridesOption() => new("--restore-defaults", "-R")
      {
          Description = "Restores all settings available through CLI to their default values. If other options are provided, they will be applied after defaults are restored."
      };

    private static Option<string> GetHostUrlOption() => new("--host")
    {
        Description = "Set the URL of the host (e.g., https://my3cxpbxurl.domain.tld).",
        Validators =
            {
                result =>
                {
                    // Missing or empty values pass without error.
                    var hostUrl = result.GetValueOrDefault<string>();
                    if (hostUrl.IsNullOrEmpty())
                    {
                        return;
                    }
                    // The length limit is checked first and returns early, so an overlong value
                    // reports only the length error.
                    var maxHostUrlLength = LoginConstraints.MaxUrlLength;
                    if (hostUrl!.Length > maxHostUrlLength)
                    {
                        result.AddError($"Host URL cannot be longer than {maxHostUrlLength} characters.");
                        return;
                    }

                    // The value must be an absolute URI: a value with a scheme and a host passes,
                    // while a bare host name without a scheme fails.
                    if (!Uri.IsWellFormedUriString(hostUrl, UriKind.Absolute))
                    {
                        result.AddError("Invalid host URL format.");
                    }
                }
            }
    };
    private static Option<bool?> GetEchoCancellationOption() => new("--echo-cancellation", "-e")
    {
        Description = "Enable or disable echo cancellation."
    };
    private static Option<int?> GetRingerVolumeOption()
    {
        ImmutableArray<int> supportedVolumes = RingerVolumeHelper.SupportedVolumes;
        // The description is built from SupportedVolumes, so the help text follows that list when
        // it changes.
        Option<int?> ringerVolumeOption = new("--ringer-volume", "-r")
        {
            Description = $"Set the ringer volume. Supported values: {string.Join(", ", supportedVolumes)}.",
            Validators = {
                result =>
                {
                    // A value that is no number is the parser's error, reported with the others.
                    if (!int.TryParse(result.Tokens.SingleOrDefault()?.Value, out _)) return;
                    var ringerVolume = result.GetValueOrDefault<int?>();
                    if (ringerVolume is null)
                    {
                        return;
                    }

                    // Only numbers listed in SupportedVolumes are accepted; any other integer,
                    // such as one between two supported steps, becomes a parse error.
                    if (!supportedVolumes.Contains(ringerVolume.Value))
                    {
                        result.AddError($"Invalid ringer volume.");
                    }
                }
            }
        };
        return ringerVolumeOption;
    }

    private static Option<int?> GetMicGainOption()
    {
        ImmutableArray<int> supportedGains = MicrophoneGainHelper.SupportedGains;
        // Same pattern as the ringer volume: the help text lists SupportedGains, and any integer
        // not in that list is rejected.
        Option<int?> micGainOption = new("--mic-gain", "-m")
        {
            Description = $"Set the microphone gain. Supported values: {string.Join(", ", supportedGains)}.",
            Validators = {
                result =>
                {
                    // A value that is no number is the parser's error, reported with the others.
                    if (!int.TryParse(result.Tokens.SingleOrDefault()?.Value, out _)) return;
                    var micGain = result.GetValueOrDefault<int?>();
                    if (micGain is null)
                    {
                        return;
                    }

                    if (!supportedGains.Contains(micGain.Value))
                    {
                        result.AddError($"Invalid microphone gain.");
                    }
                }
            }
        };
        return micGainOption;
    }

    private static Option<bool?> GetCrmOption() => new("--crm")
    {
        Description = "Enable or disable CRM integration."
    };

    private static Option<string> GetCrmActionOption()
    {
        // Allowed values are the enum's member names, so a new enum member is accepted here and
        // listed in the description with no other change.
        string[] supportedValues = Enum.GetNames<CrmIntegrationAction>();
        var option = new Option<string>("--crm-action")
        {
            Description = $"Set CRM integration action. Supported values: {string.Join(", ", supportedValues)}.",
            Validators = { result =>
            {
                var resultValue = result.GetValueOrDefault<string>();
                if (resultValue is null)
                {
                    return;
                }
                
                // Compared case-insensitively, so any capitalisation of a member name is accepted;
                // Enum.Parse later reads it with ignoreCase.
                if (!supportedValues.Contains(resultValue, StringComparer.OrdinalIgnoreCase))
                {
                    result.AddError("Invalid action value.");
                }
            }}
        };
        return option;
    }

    private static Option<string> GetCrmExePathOption()
    {
        int maxExePathLength = IntegrationSettingsConstraints.MaxAppPathLength;
        return new("--crm-exe-path")
        {
            Description = "Set the path to the executable for CRM integration (e.g., C:\\Program Files\\App.exe).",
            Validators =
            {
                result =>
                {
                    var exePath = result.GetValueOrDefault<string>();
                    // Missing or empty values pass; the length check comes before the format check
                    // and returns early.
                    if (exePath.IsNullOrEmpty())
                    {
                        return;
                    }
                    if (exePath!.Length > maxExePathLength)
                    {
                        result.AddError($"Executable path cannot be longer than {maxExePathLength} characters.");
                        return;
                    }

                    // Only rooted paths are accepted: 'App.exe' fails, while 'C:\Tools\App.exe'
                    // passes. Whether the file exists is not checked.
                    if (!Path.IsPathRooted(exePath))
                    {
                        result.AddError("Invalid executable path format.");
                    }
                }
            }
        };
    }

    private static Option<string> GetCrmParamsToSendOption()
    {
        int maxParamsLength = IntegrationSettingsConstraints.MaxAppParametersLength;
        return new("--crm-exe-params")
        {
            Description = "Set the parameters to send to the executable for CRM integration (e.g., %CallerName% %Number%).",
            Validators =
            {
                result =>
                {
                    var exePath = result.GetValueOrDefault<string>();
                    if (exePath.IsNullOrEmpty())
                    {
                        return;
                    }
                    // Only the length is limited; the content, including placeholders like those
                    // in the description, is not checked.
                    if (exePath!.Length > maxParamsLength)
                    {
                        result.AddError($"Parameters to send cannot be longer than {maxParamsLength} characters.");
                    }
                }
            }
        };
    }

    private static Option<string> GetCrmNotifyWhenOption()
    {
        // Built like the CRM action option: allowed values are the enum's member names, matched
        // case-insensitively.
        string[] supportedValues = Enum.GetNames<SelectedNotifyWhenCallStateOptions>();
        var option = new Option<string>("--crm-notify-when")
        {
            Description = $"Set 'notify when' for CRM integration. Supported values: {string.Join(", ", supportedValues)}.",
            Validators = { result =>
            {
                var resultValue = result.GetValueOrDefault<string>();
                if (resultValue is null)
                {
                    return;
                }
                
                if (!supportedValues.Contains(resultValue, StringComparer.OrdinalIgnoreCase))
                {
                    result.AddError("Invalid notify when value.");
                }
            }}
        };
        return option;
    }


    private static Option<bool?> GetTapiOption() => new("--tapi")
    {
        Description = "Enable or disable TAPI integration."
    };

    /// <summary>
    /// Resets the ten settings that the other options can write; an option added to BindToSettings
    /// needs a matching line here for --restore-defaults to cover it.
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

    /// <summary>
    /// Adds the observable returned by Save to the list; BindToSettings subscribes to the combined
    /// sequence once all options are staged.
    /// </summary>
    private void StageSettingSaving<T>(ISettingDescriptor<T> descriptor, T value, List<IObservable<Unit>> observables)
    {
        observables.Add(_settingsService.Save(descriptor, value));
    }

    private void StageSettingReset<T>(ISettingDescriptor<T> descriptor, List<IObservable<Unit>> observables)
    {
        // Counterpart of StageSettingSaving, queueing RestoreDefault for the descriptor instead of
        // a new value.
        observables.Add(_settingsService.RestoreDefault(descriptor));
    }
}
