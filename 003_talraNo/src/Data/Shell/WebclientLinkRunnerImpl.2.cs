/*
 * Opens web client pages in the default app by building a URI from a destination's fragment path.
 * Run takes the current session's server address once, adds a /webclient prefix for older servers,
 * and logs any failure instead of throwing it. RunAsync uses a host given by the caller and
 * returns the launcher's task. Both use GetRelativePath for the fragment part.
 */
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;
using _talraNo.Platform;
using Serilog;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using static _talraNo.Data.Shell.IWebclientLinkRunner;

namespace _talraNo.Data.Shell;

internal class WebclientLinkRunnerImpl : IWebclientLinkRunner
{
    readonly IMyPhoneManager _myPhoneManager;
    readonly IProfileRegistry _profileRegistry;
    readonly IAppLauncher _appLauncher;
    readonly ILogger _log;

    public WebclientLinkRunnerImpl(
        IProfileRegistry profileRegistry,
        IMyPhoneManager myPhoneManager,
        ILoggerFactory loggerFactory,
        IAppLauncher appLauncher)
    {
        _profileRegistry = profileRegistry;
        _myPhoneManager = myPhoneManager;
        _appLauncher = appLauncher;
        _log = loggerFactory.Get<WebclientLinkRunnerImpl>();
    }


    /// <summary>
    /// Fire-and-forget: only the first session is used. An error from session lookup, an unknown
    /// destination or the launch is logged and ends the sequence.
    /// </summary>
    public void Run(Destination destination)
    {
        _profileRegistry.GetSessionOrThrowException(_myPhoneManager)
            .Take(1)
            .SelectMany(async session =>
            {
                string versionEnpoint = string.Empty;
                // Example: a server at major version 18 with ChatList yields /webclient/#/chat,
                // while version 20 or above yields /#/chat.
                if (session.Capabilities.Version.Major < 20)
                {
                    versionEnpoint = "/webclient";
                }
                string destEndpoint = GetRelativePath(destination);
                string relativepPath = versionEnpoint.IsEmpty() ?
                    destEndpoint : versionEnpoint + destEndpoint;
                // The path starts with a slash, so it resolves from the server root and replaces
                // any path already in ServerUri.
                var authenticatedUri = new Uri(session.ServerUri, relativepPath);
                await _appLauncher.OpenUriInDefaultAppAsync(authenticatedUri);
                return Unit.Default;
            })
            .OnErrorComplete<Unit>(Lamda.Of<Exception>(e => _log.Error(e, "Failed to open the link {Destination}", destination)))
            .Subscribe();
    }

    /// <summary>
    /// Unlike Run, no server version is checked here: every destination except ForgotPassword gets
    /// the /webclient prefix, and an unknown destination throws before any task is returned.
    /// </summary>
    public Task RunAsync(Uri host, Destination destination)
    {
        string relativepPath = GetRelativePath(destination);
        if (destination != Destination.ForgotPassword)
        {
            relativepPath = "/webclient" + relativepPath;
        }

        var path = new Uri(host, relativepPath);
        return _appLauncher.OpenUriInDefaultAppAsync(path);
    }

    private static string GetRelativePath(Destination destination)
    {
        return destination switch
        {
            Destination.ChatList => "/#/chat",
            Destination.Conferences => "/#/conferences",
            Destination.Login => "/#/login?softphoneprov=true",
            Destination.ForgotPassword => "/#/forgot?target=webclient",
            Destination.FwSettings => "/#/settings/status",
            _ => throw new Exception($"Unknown destination {destination}"),
        };
    }
} // End of class WebclientLinkRunnerImpl
