/*
 * Turns call activity into launches of a configured external application. Any settings change
 * rebuilds the per-call pipelines. Each call's state and resolved contact info become Data items,
 * and a Scan state decides when a launch is due. Everything runs only while LaunchExternalApp is
 * true. Each launch fills the caller placeholders into the parameter template, and a failure is
 * logged without ending the subscription.
 */
using System.CommandLine.Parsing;
using System.Reactive.Linq;
using _talraNo.Activation;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Platform;
using _talraNo.Telephony;
using DynamicData;
using Serilog;

namespace _talraNo.Integrations.ExternalApp
{
    public class ExternalApplicationRunnerImpl : IStartupActions
    {
        private record Settings(SelectedNotifyWhenCallStateOptions NotifyWhen, string AppParameters, string AppPath);

        private record Data(string Name, CallStatus Status, string Id, string Number, _talraNo.Telephony.Core.Direction Direction);

        /// <summary>
        /// This is the Scan accumulator. CurrData is the latest item, and NumberChangedPostponed
        /// carries a number change until the call is Active. EmitMain and EmitOnTransfer mark
        /// whether the current item triggers a launch.
        /// </summary>
        private record State(Data? PrevData, Data? CurrData, bool NumberChangedPostponed, bool EmittedMain, bool EmitMain, bool EmitOnTransfer)
        {
            public static readonly State Empty = new(null, null, false, false, false, false);
        }

        private const string DISPLAYNAME_VARIABLE = "%CallerDisplayName%";
        private const string CALLER_NUMBER_VARIABLE = "%CallerNumber%";

        private readonly ILogger _logger;

        public ExternalApplicationRunnerImpl(IAppLauncher appLauncher, ISettingsService settingsService, ILoggerFactory loggerFactory, ICallManager callManager)
        {
            _logger = loggerFactory.Get<ExternalApplicationRunnerImpl>();

            var settings = Observable.CombineLatest(
                settingsService.Get(SettingsRegistry.NotifyWhenCallStateOption),
                settingsService.Get(SettingsRegistry.LaunchExternalAppParameters),
                settingsService.Get(SettingsRegistry.LaunchExternalAppPath),
                (notifyWhen, appParameters, appPath) => new Settings(notifyWhen, appParameters, appPath));

            // Switch drops the pipelines built for the previous Settings. Calls are keyed by Id,
            // and each call gets its own Data stream. Only Add and Update changes pass, so
            // removing a call launches nothing.
            var runAppCommandStream = settings
                .Select(settings =>
                    callManager.CallsStream.ToChangeSetStream(call => call.Id)
                     .TransformOnObservable(call => CreateDataStream(call, settings))
                     .Transform(callData => new RunAppItem(settings.AppPath, settings.AppParameters, callData.Name, callData.Number)))
                .Switch()
                .WhereReasonsAre(ChangeReason.Add, ChangeReason.Update)
                .SelectMany(changes => changes.Select(change => change.Current));

            // While the setting is false this switches to an empty stream, so no items reach the
            // launcher.
            settingsService.Get(SettingsRegistry.LaunchExternalApp)
                .SwitchMap(enabled => enabled ? runAppCommandStream : Observable.Empty<RunAppItem>())
                .Subscribe(runConfig =>
                {
                    // Example: the template -n %CallerDisplayName% with the name Ann Lee becomes
                    // -n "Ann Lee".
                    try
                    {
                        // Split before the caller data goes in, so a name with spaces stays one argument.
                        string parameters = string.Join(" ", CommandLineParser.SplitCommandLine(runConfig.AppParameters)
                            .Select(arg => arg.Replace(DISPLAYNAME_VARIABLE, StripQuotes(runConfig.Name)).Replace(CALLER_NUMBER_VARIABLE, StripQuotes(runConfig.Number)))
                            .Select(arg => arg.Contains(' ') ? $"\"{arg}\"" : arg));
                        appLauncher.LaunchExternalApp(runConfig.AppPath, parameters);
                        _logger.Information("Run app [{AppPath}] with [{AppParameters}]", runConfig.AppPath, runConfig.AppParameters);
                    }
                    catch (Exception ex) 
                    { 
                        _logger.Error(ex, "Run process failed"); 
                    } 

                }, error => _logger.Error(error, "Run app stream failed"), () => _logger.Error("Launch external app stream completed"));
        }

        /// <summary>
        /// Removes double quotes and backslashes so a caller value cannot close or escape the
        /// quotes added around its argument. Null stays null.
        /// </summary>
        private static string? StripQuotes(string? value)
        {
            return value?.Replace("\"", string.Empty).Replace("\\", string.Empty);
        }

        private IObservable<Data> CreateDataStream(ICall call, Settings settings)
        {
            return CreateCallDataStream(call)
                .Scan(State.Empty, (state, curr) =>
                {
                    var prevData = state.CurrData;
                    bool emitMain = ShouldEmitMain(prevData, curr, settings.NotifyWhen);
                    bool numberChanged = prevData != null && prevData.Number != curr.Number || state.NumberChangedPostponed;

                    bool emitOnTransfer = settings.NotifyWhen == SelectedNotifyWhenCallStateOptions.Connected
                        && numberChanged
                        && curr.Status == CallStatus.Active;

                    // Example in Connected mode: the number changes while the call is held, so the
                    // change is postponed. Once the call is Active again, emitOnTransfer launches
                    // with the new number and the flag clears.
                    bool numberChangedPostponed = numberChanged && !emitOnTransfer;

                    return state with
                    {
                        PrevData = prevData,
                        CurrData = curr,
                        EmitMain = !state.EmittedMain && emitMain,
                        EmittedMain = state.EmittedMain || state.EmitMain,
                        EmitOnTransfer = emitOnTransfer,
                        NumberChangedPostponed = numberChangedPostponed,
                    };
                })
                .Do(state => _logger.Verbose("{AppRunnerState}", state))
                .Where(state => state.EmitMain || state.EmitOnTransfer)
                .Select(state => state.CurrData!);
        }

        private static IObservable<Data> CreateCallDataStream(ICall call)
        {
            // CombineLatest waits until both streams have a value, so nothing appears before the
            // contact is resolved. Records compare by value, so DistinctUntilChanged drops
            // repeated identical items.
            return call.GetCallStateStream()
                    .CombineLatest(call.GetResolvedCallInfoStream().Where(x => x.ContactResolved), (state, info) =>
                    {
                        return new Data(info.ResolvedName.IfEmpty(info.DisplayName!), state.Status, call.Id, info.Number, info.Direction);
                    })
                    .DistinctUntilChanged();
        }

        private static bool ShouldEmitMain(Data? prev, Data curr, SelectedNotifyWhenCallStateOptions notifyWhen)
        {
            // Ringing fires on the step into Ringing. Connected fires when an outbound call turns
            // Active, but not after a hold or on the first item. Any other option throws.
            return notifyWhen switch
            {
                SelectedNotifyWhenCallStateOptions.Ringing => curr.Status == CallStatus.Ringing
                                                    && (prev == null || prev.Status != CallStatus.Ringing),

                SelectedNotifyWhenCallStateOptions.Connected => curr.Direction == _talraNo.Telephony.Core.Direction.Outbound
                                                    && curr.Status == CallStatus.Active
                                                    && prev != null
                                                    && !(prev.Status is CallStatus.Held or CallStatus.OnHold or CallStatus.OnHoldAndHeld),

                _ => throw new NotImplementedException()
            };
        }
    }
}
