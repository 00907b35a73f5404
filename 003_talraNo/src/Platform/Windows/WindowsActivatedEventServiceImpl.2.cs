/*
 * Turns Windows app activations into IAppActivationEvent values for the rest of the app.
 * Activations come from the one that started this process plus later Activated events on
 * Program.ApplicationSingleInstance. Each is logged, narrowed to IActivatedEventArgs, held back
 * until the license is accepted, and converted by ProcessProtocolEvent, which hands URIs to
 * GetProtocolEvent. Results are delivered on the main scheduler through one shared subscription,
 * and LastProtocolEventStream replays the most recent result to late subscribers.
 */
using System.Collections.Immutable;
using System.CommandLine.Parsing;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.License;
using _talraNo.Data.Util;
using Microsoft.Windows.AppLifecycle;
using Serilog;

namespace _talraNo.Platform.Windows;

using Appa = global::Windows.ApplicationModel.Activation;

public class WindowsActivatedEventServiceImpl : IAppActivatedEventService
{
    private readonly ILogger _log;

    private record ActEvent(bool IsInitial, Appa.IActivatedEventArgs Args);

    private readonly IObservable<IAppActivationEvent> _activationEventStream;
    public IObservable<IAppActivationEvent> LastProtocolEventStream { get; }

    public WindowsActivatedEventServiceImpl(
        ILoggerFactory loggerFactory,
        IAsserts asserts,
        ISchedulerProvider schedulerProvider,
        ILicenseService licenseService)
    {
        _log = loggerFactory.Get<WindowsActivatedEventServiceImpl>()
            .ForContext("InstanceId", Random.Shared.Next());

        // Captured before the stream is built so that StartWith can emit the startup activation as
        // the first item, ahead of any later Activated event.
        var initialAppActivArgs = AppInstance.GetCurrent().GetActivatedEventArgs();

        var rawActivationEventStream = Observable.FromEventPattern<AppActivationArguments>(
                Program.ApplicationSingleInstance, "Activated")
            .Select(eventPattern => eventPattern.EventArgs)
            .StartWith(initialAppActivArgs)
            .Do(eventArgs =>
            {
                switch (eventArgs.Data)
                {
                    case Appa.IActivatedEventArgs launchActivatedEventArgs:
                    {
                        _log.Debug("Launch activation event - kind={LaunchEventKind}, prevExeState={PrevExecutionState}",
                            launchActivatedEventArgs.Kind,
                            launchActivatedEventArgs.PreviousExecutionState);
                        break;
                    }

                    case WinRT.IInspectable winRtObj:
                    {
                        _log.Debug("Activation event - {RuntimeClassName}", winRtObj.GetRuntimeClassName());
                        break;
                    }

                    default:
                    {
                        _log.Warning("Unknown activation event {@UnknownActivationEvent}", eventArgs);
                        break;
                    }
                }
            })
            .SelectNotNull(ea =>
            {
                // Activations whose Data is not IActivatedEventArgs were already logged above and
                // are dropped here.
                switch (ea.Data)
                {
                    case Appa.IActivatedEventArgs evArgs:
                        return new ActEvent(false, evArgs);
                    default:
                        return null;
                }
            })
            ;

        // WithLatestFrom pairs each activation with the latest license value, and an activation
        // that arrives before the license stream has produced any value is dropped rather than
        // queued; this can include the startup activation.
        _activationEventStream = rawActivationEventStream
            // don't activate if not accepted
            .WithLatestFrom(licenseService.LicenseAcceptedStream, (ev, accepted) => (ev, accepted))
            .SelectNotNull(x => x.accepted ? x.ev : null)
            .SelectNotNull(activationEvent =>
            {
                try
                {
                    return ProcessProtocolEvent(activationEvent);
                }
                catch (Exception e)
                {
                    // A failing conversion is reported and becomes null, so one bad activation
                    // does not end the stream for later ones.
                    asserts.NeverHappens(e, "Failed to process activation event");
                    return null;
                }
            })
            .Do(protocolEvent => _log.Debug("Protocol event {@ProtocolEvent}", protocolEvent))
            .ObserveOn(schedulerProvider.Main)
            .Publish()
            .AutoConnect(1)
            ;

        // AutoConnect(0) connects the replay at construction, which also meets the AutoConnect(1)
        // above, so activations are processed from the start and the latest result is kept even
        // with no outside subscriber.
        LastProtocolEventStream = _activationEventStream.Replay(1).AutoConnect(0);
    }

    private IAppActivationEvent? ProcessProtocolEvent(ActEvent actEvent)
    {
        Uri? url = null;
        switch (actEvent.Args)
        {
            case Appa.IProtocolActivatedEventArgs protArgs:
                url = protArgs.Uri;
                break;

            case Appa.IFileActivatedEventArgs fileArgs:
            {
                return new IAppActivationEvent.File(
                    Files: fileArgs.Files.Select(file => file.Path).ToImmutableArray()
                );
            }

            case Appa.ILaunchActivatedEventArgs launchArgs:
            {
                // A launch with no arguments maps to Activate only when IsInitial is false;
                // otherwise it breaks out and, with url still null, yields null.
                if (string.IsNullOrEmpty(launchArgs.Arguments))
                {
                    if (!actEvent.IsInitial)
                    {
                        // Launch regular app (not initial)
                        return IAppActivationEvent.Activate.Instance;
                    }
                }
                else
                {
                    // we got it from a second instance
                    var launchArgs2 = CommandLineStringSplitter.Instance.Split(launchArgs.Arguments).Skip(1);
                    // The first split token is skipped. For example, the arguments "app.exe
                    // tel:5550100" leave ["tel:5550100"], which becomes a PhoneNumber. Tokens that
                    // do not convert to a Uri or map to no event are passed over, and the first
                    // match wins.
                    _log.Debug("Launch args {LaunchArgsNumber}", launchArgs2.Count());

                    foreach (var urlOrFile in launchArgs2)
                    {
                        var protocolUri = urlOrFile.ToUri();
                        if (protocolUri == null) continue;
                        var ev = GetProtocolEvent(protocolUri);
                        if (ev != null)
                        {
                            return ev;
                        }
                    }
                }

                break;
            }
        }

        // Only protocol activations set url; file activations have already returned, and launches
        // that reach this line found no usable argument.
        if (url == null) return null;
        return GetProtocolEvent(url);
    }

    private IAppActivationEvent? GetProtocolEvent(Uri uri)
    {
        // Schemes are compared without regard to case. Anything that is not sollavex+app, tel or a
        // file URI is logged and yields null.
        if (uri.Scheme.EqualsIngoreCase(expected: "sollavex+app"))
        {
            // brivolia protocol
            // Format: sollavex+app://<PATH>, where PATH is urlencoded
            var url = uri.PathAndQuery.ToUri();
            // PathAndQuery keeps the leading slash and any query, and ToUri must turn that into a
            // Uri; otherwise an error is logged and the method falls through to null.
            if (url != null)
            {
                return new IAppActivationEvent.ProvisioningUrl(url);
            }

            _log.Error("Failed to extract provisioning Uri from the BRIVOLIAApp protocol");
        }
        else if (uri.Scheme.EqualsIngoreCase(expected: "tel"))
        {
            // The number part of a tel URI stays percent-escaped in AbsolutePath, so it is
            // unescaped here: tel:555%200100 gives "555 0100".
            return new IAppActivationEvent.PhoneNumber(Uri.UnescapeDataString(uri.AbsolutePath));
        }
        else if (uri.IsFile)
        {
            return new IAppActivationEvent.File(Files: ImmutableArray.Create(uri.LocalPath));
        }
        else
        {
            _log.Warning("Unknown protocol {ProtocolEventScheme}", uri.Scheme);
        }

        return null;
    }
}
