/*
 * Turns Windows app activations into app-level events. The constructor builds one activation
 * stream from the single-instance "Activated" event, prefixed with the launch activation when it
 * can be read. From it come two streams, both delivered on the main scheduler. One carries toast
 * arguments, merged with those from the registration manager. The other carries protocol, file,
 * phone and plain-launch events, and passes them only while the license is accepted.
 * ProcessProtocolEvent and GetProtocolEvent map the raw arguments to those events.
 */
using Microsoft.Windows.AppLifecycle;
using Microsoft.Windows.AppNotifications;
using Windows.ApplicationModel.Activation;
using _talraNo.Activation;
using _talraNo.Data.License;
using _talraNo.Data.Util;
using Serilog;
using System;
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Linq;
using System.Linq;
using WinRT;

namespace _talraNo.Platform.Windows;

public class WindowsActivatedEventServiceImpl : IAppActivatedEventService
{
    private readonly IAsserts _asserts;
    private readonly ILogger _log;
    private readonly INotificationRegistrationManager _registrationManager;

    private readonly IObservable<IAppActivationEvent> _activationEventStream;

    public IObservable<IAppActivationEvent> LastProtocolEventStream { get; }

    public IObservable<IReadOnlyDictionary<string, string>> NotificationActivationStream { get; }

    public WindowsActivatedEventServiceImpl(ILoggerFactory loggerFactory, IAsserts asserts,
        ISchedulerProvider schedulerProvider, ILicenseService licenseService, INotificationRegistrationManager registrationManager)
    {
        _asserts = asserts;
        _registrationManager = registrationManager;
        // A random InstanceId is attached to every log line so output from separate instances of
        // this service can be told apart.
        _log = loggerFactory.Get<WindowsActivatedEventServiceImpl>().ForContext("InstanceId", Random.Shared.Next());

        IObservable<AppActivationArguments> activationStream = Observable
            .FromEventPattern<AppActivationArguments>(Program.ApplicationSingleInstance, "Activated")
            .Select(eventPatter=> eventPatter.EventArgs);

        // Read once here. StartWith replays it at the head of every new subscription to
        // activationStream, so each derived stream sees it.
        var initialActivationEvent = GetActivationArgs();
        if (initialActivationEvent != null)
        {
            activationStream = activationStream.StartWith(initialActivationEvent);
        }

        // A toast clicked while the app runs arrives through the registration manager; one that
        // started the app arrives as its activation.
        NotificationActivationStream = activationStream
            .SelectNotNull(eventArgs => (eventArgs.Data as AppNotificationActivatedEventArgs)?.Arguments.ToImmutableDictionary())
            .Merge(registrationManager.NotificationArgsStream.Select(args => args.Arguments.ToImmutableDictionary()))
            .Select(arguments => (IReadOnlyDictionary<string, string>)arguments)
            .ObserveOn(schedulerProvider.Main);

        // Only payloads implementing IActivatedEventArgs continue; other payloads are logged and
        // then dropped.
        IObservable<ActEvent> activationEvent = activationStream
            .Do(eventArgs =>
            {
                switch (eventArgs.Data)
                {
                    case IActivatedEventArgs activatedArgs:
                        _log.Debug("Launch activation event - kind={LaunchEventKind}, prevExeState={PrevExecutionState}",
                            activatedArgs.Kind, activatedArgs.PreviousExecutionState);
                        break;
                    case IInspectable inspectable:
                        _log.Debug("Activation event - {RuntimeClassName}", inspectable.GetRuntimeClassName(false));
                        break;
                    default:
                        _log.Warning("Unknown activation event {@UnknownActivationEvent}", eventArgs);
                        break;
                }
            })
            .SelectNotNull(eventArgs =>
            {
                switch (eventArgs.Data)
                {
                    case IActivatedEventArgs activatedArgs:
                        return new ActEvent(false, activatedArgs);
                }
                return null;
            });

        // WithLatestFrom emits nothing until LicenseAcceptedStream has produced a value, so
        // activations before then are lost, and those arriving while the latest value is false are
        // discarded.
        _activationEventStream = activationEvent
            .WithLatestFrom(licenseService.LicenseAcceptedStream, (ev, accepted) => (ev, accepted))
            .SelectNotNull(x =>
            {
                if (!x.accepted) return null;
                return x.ev;
            })
            .SelectNotNull(activationEvent =>
            {
                // A failure is reported and mapped to null, which SelectNotNull drops, so one bad
                // activation does not end the stream.
                try
                {
                    return ProcessProtocolEvent(activationEvent);
                }
                catch (Exception ex)
                {
                    asserts.NeverHappens(ex, "Failed to process activation event");
                    return null;
                }
            })
            .Do(protocolEvent =>
            {
                _log.Debug("Protocol event {@ProtocolEvent}", protocolEvent);
            })
            .ObserveOn(schedulerProvider.Main)
            .Publish()
            .AutoConnect(1);

        // AutoConnect(0) connects at once, subscribing to the shared stream during construction
        // and keeping the latest event for late subscribers.
        LastProtocolEventStream = _activationEventStream
            .Replay(1)
            .AutoConnect(0);
    }

    private AppActivationArguments? GetActivationArgs()
    {
        try
        {
            // Notification registration happens here, before the activation arguments are read.
            _registrationManager.Register();
            return AppInstance.GetCurrent().GetActivatedEventArgs();
        }
        catch (Exception ex)
        {
            _asserts.NeverHappens(ex, "Failed to get initial parameters");
            return null;
        }
    }

    // ReSharper disable once SuggestBaseTypeForParameter
    private IAppActivationEvent? ProcessProtocolEvent(ActEvent actEvent)
    {
        // Only the protocol case leaves a URI for the common GetProtocolEvent call at the end; the
        // other cases return directly or fall through to null.
        Uri? uri = null;
        switch (actEvent.Args)
        {
            case IProtocolActivatedEventArgs protocolArgs:
                uri = protocolArgs.Uri;
                break;
            case IFileActivatedEventArgs fileArgs:
                return new IAppActivationEvent.File(fileArgs.Files.Select(file => file.Path).ToImmutableArray());
            // A launch with empty arguments becomes Activate unless flagged initial, in which case
            // it breaks out with no URI and yields null.
            case ILaunchActivatedEventArgs launchArgs when string.IsNullOrEmpty(launchArgs.Arguments):
            {
                if (!actEvent.IsInitial)
                {
                    return IAppActivationEvent.Activate.Instance;
                }
                break;
            }

            // On Windows Server 2019 the launch arguments are split like a command line and the
            // first token is skipped. Each remaining token that parses as a URI is tried, and the
            // first one that maps to an event wins.
            case ILaunchActivatedEventArgs launchArgs when OsHelper.IsWindowsServer2019():

                var tokens = System.CommandLine.Parsing.CommandLineParser
                    .SplitCommandLine(launchArgs.Arguments)
                    .Skip(1);

                _log.Debug("Launch args {LaunchArgsNumber}", tokens.Count());
                foreach (string token in tokens)
                {
                    Uri? tokenUri = token.ToUri();
                    if (tokenUri is null) continue;

                    IAppActivationEvent? protoEvent = GetProtocolEvent(tokenUri);
                    if (protoEvent != null)
                    {
                        return protoEvent;
                    }
                }
                break;
        }

        if (uri == null) return null;
        return GetProtocolEvent(uri);
    }

    private IAppActivationEvent? GetProtocolEvent(Uri uri)
    {
         // For this scheme the path-and-query part is parsed again as a URI and wrapped as a
         // provisioning URL. If it does not parse, only an error is logged and null is returned.
         if (uri.Scheme.EqualsIgnoreCase("sollavex+app"))
        {
            Uri? urlUri = uri.PathAndQuery.ToUri();
            if (urlUri != null)
            {
                return new IAppActivationEvent.ProvisioningUrl(urlUri);
            }
            _log.Error("Failed to extract provisioning Uri from the BRIVOLIAApp protocol");
        }
        else if (uri.Scheme.EqualsIgnoreCase("tel"))
        {
            // The path is unescaped, so tel:%2B123 gives the phone number "+123".
            return new IAppActivationEvent.PhoneNumber(Uri.UnescapeDataString(uri.AbsolutePath));
        }
        else if (uri.IsFile)
        {
            // A file URI yields a single-path File event using its local path.
            return new IAppActivationEvent.File(new[] { uri.LocalPath }.ToImmutableArray());
        }
        else
        {
            _log.Warning("Unknown protocol {ProtocolEventScheme}", uri.Scheme);
        }
        return null;
    }



    /// <summary>
    /// Pairs the activation payload with a flag that ProcessProtocolEvent checks for empty-argument
    /// launches.
    /// </summary>
    private sealed record ActEvent(bool IsInitial, IActivatedEventArgs Args);
}
