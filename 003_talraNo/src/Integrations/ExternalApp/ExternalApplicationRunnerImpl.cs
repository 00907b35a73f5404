/*
 * Launches a configured external program, or opens a CRM link in the default app, when calls reach
 * a chosen state, all driven by live settings. The constructor subscribes once to the CRM
 * integration switch. While it is enabled, it also follows the chosen action and switches to
 * either the browser path or the app path. Both paths turn the call manager's calls into per-call
 * streams of Data, built from call state and resolved caller info. A Scan over a State record then
 * decides which updates fire, and each fired update becomes a URI to open or a RunAppParams to
 * launch.
 */
using System;
using System.Collections.Immutable;
using System.CommandLine.Parsing;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using _BRIVOLIA.Client.Util.Sanitizing;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Activation;
using _talraNo.Data.Dialer;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Platform;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using DynamicData;
using Serilog;

namespace _talraNo.Integrations.ExternalApp;

public partial class ExternalApplicationRunnerImpl : IStartupActions
{
    /// <summary>
    /// Tokens that may appear inside the launch parameters. They must match the pattern in the
    /// generated regex below.
    /// </summary>
    private const string DISPLAYNAME_VARIABLE = "%CallerDisplayName%";
    private const string CALLER_NUMBER_VARIABLE = "%CallerNumber%";
    private readonly ILogger _logger;

    private readonly IAppLauncher appLauncher;
    private readonly ISettingsService settingsService;
    private readonly ICallManager callManager;
    private readonly INumberSanitizer numberSanitizer;
    private readonly IExernalAppInputSanitizer inputSanitizer;

    public ExternalApplicationRunnerImpl(
        IAppLauncher appLauncher,
        ISettingsService settingsService,
        ILoggerFactory loggerFactory,
        ICallManager callManager,
        INumberSanitizer numberSanitizer,
        IExernalAppInputSanitizer inputSanitizer
    )
    {
        _logger = loggerFactory.Get<ExternalApplicationRunnerImpl>();
        this.appLauncher = appLauncher;
        this.settingsService = settingsService;
        this.callManager = callManager;
        this.numberSanitizer = numberSanitizer;
        this.inputSanitizer = inputSanitizer;

        // SwitchMap disposes the previous inner pipeline on each new value, so turning the
        // integration off or changing the action stops the old handler. An unrecognised action
        // throws inside the selector.
        settingsService.Get(SettingsRegistry.CrmIntegration)
            .SwitchMap(enabled =>
            {
                if (!enabled)
                    return Observable.Empty<Unit>();

                return settingsService.Get(SettingsRegistry.CrmIntegrationActionSetting)
                    .SwitchMap(action => action switch
                    {
                        CrmIntegrationAction.OpenBrowser => HandleOpenBrowser(),
                        CrmIntegrationAction.OpenApp => HandleOpenApp(),
                        _ => throw new Exception($"Unknown CrmIntegrationAction - {action}")
                    });
            })
            .Subscribe();
    }

    private IObservable<Unit> HandleOpenApp()
    {
        // Each NotifyWhen value builds a fresh per-call pipeline, and SwitchChangeSet keeps only
        // the newest one. For each call, every Data that passes the filter is paired with the app
        // path and parameters read at that moment. Take(1) takes one snapshot, so later settings
        // edits do not relaunch the app. Only Add and Update changes carry a value to launch.
        return settingsService.Get(SettingsRegistry.NotifyWhenCallStateOption)
            .Select(notifyWhen => callManager.CallsStream
                .ToChangeSetStream(call => call.Id)
                .TransformOnObservable(call => CreateDataStream(call, notifyWhen)
                    .SwitchMap(data => settingsService.Get(SettingsRegistry.LaunchExternalAppParameters)
                        .CombineLatest(
                            settingsService.Get(SettingsRegistry.LaunchExternalAppPath),
                            (appParameters, appPath) => new RunAppParams(appPath, appParameters, data.Name, data.Number)
                        )
                        .Take(1)
                    )
                )
            )
            .SwitchChangeSet()
            .WhereReasonsAre(ChangeReason.Add, ChangeReason.Update)
            .SelectMany(changes => changes.Select(change => change.Current))
            .Do(OpenExternalApp)
            .SelectUnit();
    }

    private IObservable<Unit> HandleOpenBrowser()
    {
        // The browser path ignores the NotifyWhen setting and always applies the Connected rules,
        // so only outgoing calls that become Active open a URI.
        return callManager.CallsStream
            .ToChangeSetStream(call => call.Id)
            .TransformOnObservable(call => CreateDataUriStream(call, SelectedNotifyWhenCallStateOptions.Connected))
            .WhereReasonsAre(ChangeReason.Add, ChangeReason.Update)
            .SelectMany(changes => changes.Select(change => change.Current))
            .SelectMany(async url =>
            {
                await OpenUrlInBrowserAsync(url);
                return Unit.Default;
            });
    }

    private IObservable<Uri> CreateDataUriStream(ICall call, SelectedNotifyWhenCallStateOptions notifyWhen)
    {
        return CreateCallDataStream(call)
            .Scan(State.Empty, (state, curr) =>
            {
                var prev = state.CurrData;
                var shouldEmit = ShouldEmitMain(prev, curr, notifyWhen);
                // When the main trigger fires before the CRM URI has arrived, WaitForUri keeps the
                // request pending. For example, an outgoing call goes Active with Uri null, so
                // nothing is emitted. A later update adds the Uri, emitMain becomes true through
                // the second clause, and WaitForUri is cleared.
                var waitForUri = state.WaitForUri || (shouldEmit && curr.Uri == null);
                // A number change, such as a transfer, is only considered once a previous element
                // exists. If it happens while the call is not Active, it is carried in
                // NumberChangedPostponed until a later Active update with a Uri emits it.
                var numberChanged = (prev is not null && prev.Number != curr.Number) || state.NumberChangedPostponed;
                var emitOnTransfer = notifyWhen == SelectedNotifyWhenCallStateOptions.Connected
                                     && numberChanged
                                     && curr.Status == CallStatus.Active
                                     && curr.Uri != null;
                var postponeNumberChange = numberChanged && !emitOnTransfer;

                bool emitMain = (!state.EmittedMain && shouldEmit && !waitForUri) || (waitForUri && curr.Uri != null);

                // EmittedMain is derived from the previous state's EmitMain, so it turns true one
                // element after the main emission. From then on it blocks the first clause of
                // emitMain.
                return state with
                {
                    PrevData = prev,
                    CurrData = curr,
                    EmitMain = emitMain,
                    EmittedMain = state.EmittedMain || state.EmitMain,
                    EmitOnTransfer = emitOnTransfer,
                    NumberChangedPostponed = postponeNumberChange,
                    WaitForUri = waitForUri && !emitMain
                };
            })
            .Do(state => _logger.Verbose("DataUriStream - {AppRunnerState}", state))
            .Where(state => state.EmitMain || state.EmitOnTransfer)
            .Select(state => state.CurrData.Uri);
    }

    /// <summary>
    /// Follows the same state machine as CreateDataUriStream but without waiting for a URI.
    /// Launching the app needs a name and number, not a link, so emitOnTransfer does not require a
    /// Uri here.
    /// </summary>
    private IObservable<Data> CreateDataStream(ICall call, SelectedNotifyWhenCallStateOptions notifyWhen)
    {
        return CreateCallDataStream(call)
            .Scan(State.Empty, (state, curr) =>
            {
                var prev = state.CurrData;
                var shouldEmit = ShouldEmitMain(prev, curr, notifyWhen);
                var numberChanged = (prev is not null && prev.Number != curr.Number) || state.NumberChangedPostponed;
                var emitOnTransfer = notifyWhen == SelectedNotifyWhenCallStateOptions.Connected
                                     && numberChanged
                                     && curr.Status == CallStatus.Active;
                var postponeNumberChange = numberChanged && !emitOnTransfer;

                return state with
                {
                    PrevData = prev,
                    CurrData = curr,
                    EmitMain = !state.EmittedMain && shouldEmit,
                    EmittedMain = state.EmittedMain || state.EmitMain,
                    EmitOnTransfer = emitOnTransfer,
                    NumberChangedPostponed = postponeNumberChange
                };
            })
            .Do(state => _logger.Verbose("DataStream {AppRunnerState}", state))
            .Where(state => state.EmitMain || state.EmitOnTransfer)
            .Select(state => state.CurrData);
    }

    private static IObservable<Data> CreateCallDataStream(ICall call)
    {
        // Nothing is produced until resolved info reports ContactResolved with an LcCallId, and
        // CombineLatest also needs at least one call state. DistinctUntilChanged compares Data by
        // record value equality, so an update that changes none of the seven fields is dropped
        // before the Scan sees it.
        return Observable.CombineLatest(
                call.GetCallStateStream(),
                call.GetResolvedCallInfoStream().Where(x => x.ContactResolved && x.LcCallId.HasValue),
                (state, info) => new Data(
                    info.ResolvedName.IfEmpty(info.DisplayName),
                    state.Status,
                    call.Id,
                    info.Number,
                    info.Direction,
                    info.CrmUrl,
                    info.LcCallId!.Value
                )
            )
            .DistinctUntilChanged();
    }

    /// <summary>
    /// Ringing mode fires when the call enters Ringing. It also fires when the first element seen
    /// is already Active, Held, OnHold or OnHoldAndHeld, so calls first observed after ringing
    /// still trigger. Connected mode fires only for outgoing calls that become Active from a status
    /// other than Active, OnHold or OnHoldAndHeld. For example, OnHold to Active does not fire, but
    /// a first element (null) to Active does.
    /// </summary>
    private static bool ShouldEmitMain(Data? prev, Data curr, SelectedNotifyWhenCallStateOptions notifyWhen)
    {
        return notifyWhen switch
        {
            SelectedNotifyWhenCallStateOptions.Ringing =>
                (prev is null or { Status: not CallStatus.Ringing } && curr.Status == CallStatus.Ringing)
                || (prev is null && curr.Status is CallStatus.Active or CallStatus.Held or CallStatus.OnHold or CallStatus.OnHoldAndHeld),
            SelectedNotifyWhenCallStateOptions.Connected =>
                curr.Direction == Direction.Outgoing &&
                curr.Status == CallStatus.Active &&
                (prev?.Status is not (CallStatus.Active or CallStatus.OnHold or CallStatus.OnHoldAndHeld)),
            _ => throw new InvalidEnumArgumentException(nameof(notifyWhen), (int)notifyWhen, typeof(SelectedNotifyWhenCallStateOptions))
        };
    }

    private void OpenExternalApp(RunAppParams runConfig)
    {
        try
        {
            var number = numberSanitizer.SanitizeInput(runConfig.Number);
            // The name is sanitized with a limit of 256. When it comes out empty, IfEmpty
            // substitutes the sanitized number.
            var name = inputSanitizer.Sanitize(runConfig.Name, 256).IfEmpty(number);
            // Parameters are split into arguments before placeholders are expanded, so a name with
            // spaces stays one argument. When the arguments are rejoined, any that contains a
            // space is quoted. For example, --who %CallerDisplayName% with the name Front Desk
            // becomes --who "Front Desk".
            var parameters = CommandLineParser.SplitCommandLine(runConfig.AppParameters)
                .Select(arg => ExpandPlaceholders(arg, name, number));
            // Materialized once so that the launch string and the log entry use the same expanded
            // arguments.
            var expandedParameters = ImmutableArray.ToImmutableArray(parameters);
            appLauncher.LaunchExternalApp(runConfig.AppPath, string.Join(" ", expandedParameters.Select(arg => arg.Contains(' ') ? $"\"{arg}\"" : arg)));
            _logger.Information("Run app [{AppPath}] with [{@AppParameters}]", runConfig.AppPath, expandedParameters);
        }
        catch (Exception ex)
        {
            // The error is logged and swallowed, so a failed launch does not send OnError through
            // the Do that called this and end the pipeline.
            _logger.Error(ex, "Run process failed");
        }
    }

    private async Task OpenUrlInBrowserAsync(Uri url)
    {
        try
        {
            await appLauncher.OpenUriInDefaultAppAsync(url);
        }
        catch (Exception ex)
        {
            // Swallowed for the same reason, so a failed open does not end the browser pipeline.
            _logger.Error(ex, "Failed to open default app with {CrmUri}", url);
        }
    }

    private static string ExpandPlaceholders(string template, string callerDisplayName, string callerNumber)
    {
        // The regex replaces in a single left-to-right pass, so text inserted for one token is
        // never rescanned. A caller name containing %CallerNumber% therefore stays literal.
        // Matching is case-sensitive.
        return SinglePassPlaceholderExpansionRegex().Replace(template, match => match.Value switch
        {
            DISPLAYNAME_VARIABLE => callerDisplayName,
            CALLER_NUMBER_VARIABLE => callerNumber,
            _ => match.Value
        });
    }

    [GeneratedRegex(@"%CallerDisplayName%|%CallerNumber%", RegexOptions.CultureInvariant)]
    private static partial Regex SinglePassPlaceholderExpansionRegex();

    /// <summary>
    /// Holds the launch settings snapshot together with the caller details for one emission.
    /// </summary>
    private sealed record RunAppParams(string AppPath, string AppParameters, string Name, string Number);

    /// <summary>
    /// Per-call snapshot. Record equality on these fields drives DistinctUntilChanged in
    /// CreateCallDataStream.
    /// </summary>
    private sealed record Data(
        string Name,
        CallStatus Status,
        string Id,
        string Number,
        Direction Direction,
        Uri? Uri,
        int LcCallId
    )
    {
    }

    /// <summary>
    /// Scan accumulator in which CurrData becomes the next step's prev. EmitMain and EmitOnTransfer
    /// decide whether the current element passes the filter.
    /// </summary>
    private sealed record State(
        Data? PrevData,
        Data? CurrData,
        bool NumberChangedPostponed,
        bool EmittedMain,
        bool EmitMain,
        bool EmitOnTransfer,
        bool WaitForUri
    )
    {
        /// <summary>
        /// Starting seed with no data and every flag false, so the first element is evaluated with
        /// prev null.
        /// </summary>
        public static readonly State Empty = new State(null, null, false, false, false, false, false);
    }
}
