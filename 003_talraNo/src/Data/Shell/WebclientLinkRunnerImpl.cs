/*
 * Opens pages of the server's web client in the default app by joining a base address with a
 * fragment route chosen per destination. Run takes the address and server version from the first
 * session the profile registry yields. RunAsync is given the host directly. Both get the route
 * from GetRelativePath.
 */
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Util;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Profiles;
using Serilog;
using _talraNo.Platform;

namespace _talraNo.Data.Shell;

internal sealed class WebclientLinkRunnerImpl : IWebclientLinkRunner
{
    private readonly IMyPhoneManager _myPhoneManager;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IAppLauncher _appLauncher;
    private readonly ILogger _log;

    public WebclientLinkRunnerImpl(IProfileRegistry profileRegistry, IMyPhoneManager myPhoneManager, ILoggerFactory loggerFactory, IAppLauncher appLauncher)
    {
        _profileRegistry = profileRegistry;
        _myPhoneManager = myPhoneManager;
        _appLauncher = appLauncher;
        _log = loggerFactory.Get<WebclientLinkRunnerImpl>();
    }

    public void Run(IWebclientLinkRunner.Destination destination)
    {
        _profileRegistry.GetSessionOrThrowException(_myPhoneManager)
            .Take(1)
            .SelectMany(async session =>
            {
                string versionPath = string.Empty;
                // Servers below major version 20 serve the client under a prefix: version 18 turns
                // "/#/conferences" into "/webclient/#/conferences", while version 20 keeps
                // "/#/conferences".
                if (session.Capabilities.Version.Major < 20)
                    versionPath = "/webclient";

                string destinationPath = GetRelativePath(destination);

                string path = versionPath.IsEmpty() ? destinationPath : versionPath + destinationPath;
                // The path starts with a slash, so it replaces any path in ServerUri and keeps
                // only its scheme, host and port.
                Uri uri = new Uri(session.ServerUri, path);
                await _appLauncher.OpenUriInDefaultAppAsync(uri);
                return Unit.Default;
            })
            .OnErrorComplete(e =>
            {
                // Failures from the session lookup, an unmapped destination or the launch are
                // logged here. Run only subscribes and does not wait for the link to open.
                _log.Error(e, "Failed to open the link {Destination}", destination);
            })
            .Subscribe();
    }

    public Task RunAsync(Uri host, IWebclientLinkRunner.Destination destination)
    {
        string path = GetRelativePath(destination);
        // Only the forgot-password route is opened without the "/webclient" prefix, whatever the
        // host's version.
        if (destination != IWebclientLinkRunner.Destination.ForgotPassword)
            path = "/webclient" + path;
        Uri uri = new Uri(host, path);
        return _appLauncher.OpenUriInDefaultAppAsync(uri);
    }

    private static string GetRelativePath(IWebclientLinkRunner.Destination destination)
    {
        // Any destination not listed throws. Run reports this through its error handler, while
        // RunAsync throws synchronously before any task exists.
        return destination switch
        {
            IWebclientLinkRunner.Destination.Conferences => "/#/conferences",
            IWebclientLinkRunner.Destination.Login => "/#/login?softphoneprov=true",
            IWebclientLinkRunner.Destination.ForgotPassword => "/#/forgot?target=webclient",
            IWebclientLinkRunner.Destination.ExceptionRules => "/#/settings/status/exceptions/-1",
            IWebclientLinkRunner.Destination.ConferenceNew => "/#/conferences/schedule/new",
            IWebclientLinkRunner.Destination.BlfEditor => "/#/settings/blf",
            _ => throw new Exception($"Unknown destination {destination}")
        };
    }
}
