/*
 * Keeps at most one live MyPhone session for the active profile and publishes it as a replayed
 * stream. The activity flag and license acceptance gate everything. While both are true, each
 * active profile becomes connection parameters. Those parameters drive a session that is created,
 * retried and rebuilt after disconnects. A profile change or deactivation switches away from the
 * current session, which disposes it. GetSession filters the shared stream per profile, and
 * SetActivityState toggles the gate.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.MyPhone.Authentification;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using Serilog;
using StringExtensions = _talraNo.Data.Util.StringExtensions;

namespace _talraNo.Data.Network.MyPhone;

public class MyPhoneManagerImpl : IMyPhoneManager
{
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IMyPhoneAuthenticator _legacyAuthenticator;
    private readonly IMyPhoneAuthenticator _jwtAuthentificator;
    private readonly IProfileSettingsService _profileSettingsService;
    private readonly IMyPhoneHttpClient _client;
    private readonly ILoggerFactory _loggerFactory;
    private readonly IFwProfileParser _fwProfileParser;
    private readonly IAsserts _asserts;
    private readonly IProvisioningEventHandler _provisioningEventHandler;
    private readonly IObservable<IMyPhoneSession> _sessionStream;
    private readonly ILogger _log;
    /// <summary>
    /// Starts true, so only the license stream decides whether the manager runs until
    /// SetActivityState is called.
    /// </summary>
    private readonly BehaviorSubject<bool> _activeSubj = new(true);

    private readonly Random _random = new();

    public MyPhoneManagerImpl(
        ISchedulerProvider schedulerProvider,
        LegacyAuthenticator legacyAuthenticator,
        JwtAuthentificator jwtAuthentificator,
        IProfileSettingsService profileSettingsService,
        IProfileRegistry profileRegistry,
        IMyPhoneHttpClient client,
        ILoggerFactory loggerFactory,
        IFwProfileParser fwProfileParser,
        IAsserts asserts,
        IProvisioningEventHandler provisioningEventHandler,
        License.ILicenseService licenseService
    )
    {
        _schedulerProvider = schedulerProvider;
        _jwtAuthentificator = jwtAuthentificator;
        _legacyAuthenticator = legacyAuthenticator;
        _profileRegistry = profileRegistry;
        _profileSettingsService = profileSettingsService;
        _client = client;
        _loggerFactory = loggerFactory;
        _fwProfileParser = fwProfileParser;
        _asserts = asserts;
        _provisioningEventHandler = provisioningEventHandler;
        _log = loggerFactory.Get<MyPhoneManagerImpl>();

        // A session may run only while the manager is active and the license is accepted; false on
        // either side yields false.
        var activeStream = _activeSubj
            .CombineLatest(licenseService.LicenseAcceptedStream, (active, licenseAccepted) => active && licenseAccepted)
            .DistinctUntilChanged()
            .Do(active => _log.Debug("Active {MyPhoneManagerActive}", active));

        // Switching to inactive replaces the profile stream with a single null, which later turns
        // into a null session and tears down the current one.
        _sessionStream = activeStream
            .DistinctUntilChanged()
            .SwitchMap(active => active
                    ? profileRegistry.GetActiveProfileStream()
                        .Select(p =>
                        {
                            // A missing or inactive profile maps to null, which closes any running
                            // session.
                            if (p == null || !p.IsActive) return null;
                            var useJwtAuth = false;
                            // JWT is chosen only when the stored server version parses with major
                            // 20 or more, e.g. "20.1" gives true and "18.0" gives false. A missing
                            // or unparseable value gives false here, and SelectAuthentificator
                            // then checks the saved setting.
                            if (Version.TryParse(p.ServerVersion, out var version))
                                useJwtAuth = version.Major >= 20;
                            return new ConnectionParameters(p.GUID, p.MyPhoneUrls, p.Number, p.AuthPassword, p.RefreshToken ?? "", useJwtAuth);
                        })
                    : Observable.Return<ConnectionParameters>(null))
            .DistinctUntilChanged()
            .SwitchMap(connParams => connParams == null
                ? Observable.Return<IMyPhoneSession>(null)
                : KeepSessionAlive(connParams).OnErrorComplete(error =>
                    _log.Error(error, "Session failed")))
            .StartWith((IMyPhoneSession)null)
            .Replay(1)
            .RefCount();
        // This subscription keeps the ref-counted chain connected for the manager's lifetime, so
        // sessions are kept even when nobody is listening.
        _sessionStream.Subscribe();
    }

    public IObservable<IMyPhoneSession> GetSession(string profileGuid)
    {
        // Subscribers asking for another profile see null rather than a session of the wrong
        // profile.
        return _sessionStream
            .Select(session => session?.ProfileGuid == profileGuid ? session : null);
    }

    public void SetActivityState(bool active)
    {
        _activeSubj.OnNext(active);
    }

    /// <summary>
    /// These errors end session creation instead of being retried.
    /// </summary>
    private static bool IsTerminalError(Exception e) => e is BlacklistedException or WrongCredentialsException;

    private IObservable<IMyPhoneSession> CreateSession(ConnectionParameters connParams)
    {
        return SelectAuthentificator(connParams).SwitchMap(authentificator =>
        {
            var doLogin = authentificator.OpenSession(connParams);
            // Wrong credentials also start reprovisioning, because retrying cannot succeed with
            // the current password.
            return doLogin.Do(_ => { }, e =>
                {
                    if (e is WrongCredentialsException)
                    {
                        _log.Error(e, "Fail to log in. Trigger reprovisioning.");
                        _provisioningEventHandler.TriggerReprovisioning();
                    }
                }).SwitchMap(authData => _profileSettingsService.Save(connParams.ProfileGuid,
                        ProfileSettingsRegistry.ServerVersion, authData.Version.ToString())
                    .Select(_ => new MyPhoneSessionImpl(
                        connParams.ProfileGuid,
                        authData,
                        _client,
                        _loggerFactory,
                        _schedulerProvider,
                        _fwProfileParser,
                        _asserts))
                )
                .RetryWhen(errorStream =>
                    errorStream.SwitchMap(error =>
                    {
                        _log.Error(error, "Session creating failed");
                        if (IsTerminalError(error)) throw error;
                        return Observable.Return(Unit.Default)
                            .Delay(TimeSpan.FromSeconds(10 + _random.Next(10)),
                                _schedulerProvider.Main);
                    }));
        });
    }

    private IObservable<IMyPhoneAuthenticator> SelectAuthentificator(ConnectionParameters connParams)
    {
        if (connParams.UseJwtAuth)
            return Observable.Return(_jwtAuthentificator);

        // Only the first loaded value counts. A version with major 20 or more selects JWT, and
        // null, empty or unparseable text selects the legacy authenticator.
        return _profileSettingsService.Load(connParams.ProfileGuid, ProfileSettingsRegistry.ServerVersion)
            .Take(1)
            .Select(serverVersion => ParseVersion(serverVersion) is { Major: >= 20 }
                ? _jwtAuthentificator
                : _legacyAuthenticator);
    }

    private static Version ParseVersion(string version)
    {
        if (StringExtensions.IsEmpty(version)) return null;
        if (Version.TryParse(version, out var v)) return v;
        return null;
    }

    private IObservable<IMyPhoneSession> KeepSessionAlive(
        ConnectionParameters connParams)
    {
        // Holds the latest session so the Finally handlers can dispose it when the subscription
        // ends for any reason.
        IMyPhoneSession _session = null;
        return CreateSession(connParams)
            .SwitchMap(session =>
            {
                _session = session;
                // The session is emitted first, then the stream waits for a Disconnected status.
                return session.StatusStream
                    .Where(status => status == SessionStatus.Disconnected)
                    .Take(1)
                    .SwitchMap(_ =>
                    {
                        // On disconnect the old session is disposed and a new one is built
                        // recursively through the full creation and retry path. Repeat disposal is
                        // harmless because MyPhoneSessionImpl.Dispose checks its own state.
                        session.Dispose();
                        return KeepSessionAlive(connParams);
                    })
                    .Finally(() => _session?.Dispose())
                    .StartWith(session);
            })
            .Finally(() => _session?.Dispose());
    }
}
