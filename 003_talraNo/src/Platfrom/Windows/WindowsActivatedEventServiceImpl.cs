/*
 * Turns app activations into a stream of typed events for provisioning links, phone numbers and
 * opened files. The activation that started the process is emitted first, followed by each later
 * Activated event of the single-instance application. Each event is dropped unless the latest
 * license-accepted value is true. Otherwise it is mapped through ProcessProtocolEvent and
 * GetProtocolEvent, logged and delivered on the main scheduler. LastProtocolEventStream replays
 * the most recent resulting event to late subscribers.
 */
using _talraNo.Data.License;
using _talraNo.Data.Util;
using Serilog;
using System;
using System.Collections.Immutable;
using System.CommandLine.Parsing;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Microsoft.Windows.AppLifecycle;
using Windows.ApplicationModel.Activation;

namespace _talraNo.Platfrom.Windows;

public class WindowsActivatedEventServiceImpl : IAppActivatedEventService
{

    private readonly ILogger _log;
    public IObservable<IAppActivationEvent> ProtocolEventStream { get; }
    public IObservable<IAppActivationEvent> LastProtocolEventStream { get; }

    public WindowsActivatedEventServiceImpl(
        ILoggerFactory loggerFactory,
        IAsserts asserts,
        ISchedulerProvider schedulerProvider,
        ILicenseService licenseService
    )
    {
        _log = loggerFactory.Get<WindowsActivatedEventServiceImpl>()
            .ForContext("InstanceId", Random.Shared.Next());

        // Captured at construction so the launch activation is emitted ahead of any later
        // Activated events.
        var currentActivationArgs = AppInstance.GetCurrent().GetActivatedEventArgs();

        var windowActiatedStream = Observable
            .FromEventPattern<AppActivationArguments>(Program.ApplicationSingleInstance, nameof(Program.ApplicationSingleInstance.Activated))
            .Select(e => e.EventArgs)
            .StartWith(currentActivationArgs)
            .Select(e => e.Data)
            .Do((args) =>
            {
                if (args is WinRT.IInspectable inspectable)
                {
                    _log.Debug("Activation event - {RuntimeClassName}", inspectable.GetRuntimeClassName());
                }
            });

        // WithLatestFrom only emits once the license stream has produced a value, so activations
        // arriving before that are dropped rather than queued.
        ProtocolEventStream = windowActiatedStream
            .WithLatestFrom(licenseService.LicenseAcceptedStream, (ev, accepted) => (ev, accepted))
            .SelectNotNull(x => !x.accepted ? null : x.Item1)
            .SelectNotNull(protocolEvent =>
            {
                try
                {
                    var protocolArgs = ProcessProtocolEvent(protocolEvent);
                    return protocolArgs;
                }
                catch (Exception e)
                {
                    // Catching here reports the failure and drops only this event, instead of
                    // letting the exception terminate the whole stream.
                    asserts.NeverHappens(e, "Failed to process activation event");
                }
                return null;
            })
            .Do(protocolEvent => { _log.Debug("Protocol event {@ProtocolEvent}", protocolEvent); })
            .ObserveOn(schedulerProvider.Main)
            .Publish()
            .AutoConnect();

        LastProtocolEventStream = ProtocolEventStream
            .Replay(1)
            .AutoConnect(0);
    }

    /// <summary>
    /// Protocol activations contribute their URI, and file activations return all file paths
    /// directly. A launch with non-empty arguments is split like a command line, and the first
    /// argument that converts to a URI and maps to a known event is returned. Anything else yields
    /// null.
    /// </summary>
    private IAppActivationEvent? ProcessProtocolEvent(object? protocolEvent)
    {
        Uri? uri = null;
        switch (protocolEvent)
        {
            case IProtocolActivatedEventArgs protocolActivatedEventArgs:
                uri = protocolActivatedEventArgs.Uri;
                break;
            case IFileActivatedEventArgs fileActivatedEventArgs:
            {
                return new IAppActivationEvent.File(fileActivatedEventArgs.Files.Select((file) => file.Path).ToImmutableArray());
            }
            case ILaunchActivatedEventArgs launchActivatedEventArgs when !string.IsNullOrEmpty(launchActivatedEventArgs.Arguments):
                // The first token is skipped; for arguments "x tel:555" only "tel:555" is
                // examined.
                var launchArgs = CommandLineStringSplitter.Instance.Split(launchActivatedEventArgs.Arguments).Skip(1);
                _log.Debug("Launch args {LaunchArgsNumber}", launchArgs.Count());
                foreach (var launchArg in launchArgs)
                {
                    if (launchArg.ToUri() is not { } launchArgsUri) continue;
                    if (GetProtocolEvent(launchArgsUri) is { } activationEvent)
                    {
                        return activationEvent;
                    }
                }

                // If no argument produced an event, uri is still null and the method returns null
                // below.
                break;
        }

        if (uri == null) return null;

        return GetProtocolEvent(uri);
    }

    /// <summary>
    /// Maps a URI by scheme, compared case-insensitively. For the app scheme, the path-and-query is
    /// parsed as the nested provisioning URI. A tel: URI yields its unescaped path, so
    /// "tel:555%20123" gives "555 123". File URIs give their local path. Unknown schemes and
    /// unparsable provisioning links are logged and return null.
    /// </summary>
    private IAppActivationEvent? GetProtocolEvent(Uri uri)
    {
        if (uri.Scheme.EqualsIngoreCase("sollavex+app"))
        {
            if (uri.PathAndQuery.ToUri() is { } configUri)
            {
                return new IAppActivationEvent.ProvisioningUrl(configUri);
            }

            _log.Error("Failed to extract provisioning Uri from the BRIVOLIAApp protocol");
        }
        else if (uri.Scheme.EqualsIngoreCase("tel"))
        {
            return new IAppActivationEvent.PhoneNumber(Uri.UnescapeDataString(uri.AbsolutePath));
        }
        else if (uri.IsFile)
        {
            return new IAppActivationEvent.File(ImmutableArray.Create(uri.LocalPath));
        }
        else
        {
            _log.Warning("Unknown protocol {ProtocolEventScheme}", uri.Scheme);
        }

        return null;
    }
}
