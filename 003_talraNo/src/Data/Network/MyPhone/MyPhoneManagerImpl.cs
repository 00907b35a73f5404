/*
 * Keeps one logged-in MyPhone session alive for the active profile and publishes it, plus a
 * manager state, as replayed streams. An activity flag combined with license acceptance gates a
 * stream of connection parameters built from the active profile. Each new parameter set, or a
 * reconnect trigger, replaces the running login pipeline. The parameters pick either
 * username/password login or refresh-token (JWT) login, and the keep-alive methods retry failures
 * with exponential backoff but stop on wrong credentials, blacklisting or an unsupported server
 * version. Both streams are subscribed in the constructor, so connecting begins as soon as the
 * object is built.
 */
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.License;
using _talraNo.Data.Network.MyPhone.Authentication;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using Serilog;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;

namespace _talraNo.Data.Network.MyPhone;

public sealed class MyPhoneManagerImpl : IMyPhoneManager
{
    /// <summary>
    /// Starts true, so the manager counts as active until SetActivityState(false) is called.
    /// </summary>
    private readonly BehaviorSubject<bool> _activeSubj = new(true);
    private readonly ISchedulerProvider _schedulerProvider;
    /// <summary>
    /// Each emission tears down the current login pipeline and starts a new one from the current
    /// connection parameters.
    /// </summary>
    private readonly Subject<Unit> _reconnectSubj = new();
    /// <summary>
    /// Written from the constructor's activity combinator and from every keep-alive step, so it
    /// holds whichever state was pushed last.
    /// </summary>
    private readonly BehaviorSubject<MyPhoneManagerState> _stateSubj = new(MyPhoneManagerState.Deactivated);
    private readonly IProfileRegistry _profileRegistry;
    private readonly IMyPhoneAuthenticator _legacyAuthenticator;
    private readonly IMyPhoneAuthenticator _jwtAuthenticator;
    private readonly IProfileSettingsService _profileSettingsService;
    private readonly IMyPhoneHttpClient _client;
    private readonly ILoggerFactory _loggerFactory;
    private readonly IFwProfileParser _fwProfileParser;
    private readonly IAsserts _asserts;
    private readonly IProvisioningEventHandler _provisioningEventHandler;
    /// <summary>
    /// Used only when a JWT login must fetch a new refresh token instead of reading the saved one.
    /// </summary>
    private readonly TokenUpdater _tokenUpdater;
    /// <summary>
    /// Emits null while inactive, without a profile, during each connection attempt and after a
    /// terminal failure; otherwise it emits the open session.
    /// </summary>
    private readonly IObservable<IMyPhoneSession?> _sessionStream;
    private readonly ILogger _log;

    public MyPhoneManagerImpl(
        ISchedulerProvider schedulerProvider,
        LegacyAuthenticator legacyAuthenticator,
        JwtAuthenticator jwtAuthenticator,
        IProfileSettingsService profileSettingsService,
        IProfileRegistry profileRegistry,
        IMyPhoneHttpClient client,
        ILoggerFactory loggerFactory,
        IFwProfileParser fwProfileParser,
        IAsserts asserts,
        IProvisioningEventHandler provisioningEventHandler,
        ILicenseService licenseService,
        TokenUpdater tokenUpdater,
        ISettingsService settingsService,
        IConstantProvider constantProvider,
        IMyPhoneHttpClient myPhoneHttClient)
    {
        // Two HTTP clients are injected: this one is handed to each session, while
        // myPhoneHttClient only receives settings below.
        _schedulerProvider = schedulerProvider;
        _jwtAuthenticator = jwtAuthenticator;
        _legacyAuthenticator = legacyAuthenticator;
        _profileRegistry = profileRegistry;
        _profileSettingsService = profileSettingsService;
        _client = client;
        _loggerFactory = loggerFactory;
        _fwProfileParser = fwProfileParser;
        _asserts = asserts;
        _provisioningEventHandler = provisioningEventHandler;
        _tokenUpdater = tokenUpdater;
        _log = loggerFactory.Get<MyPhoneManagerImpl>();

        // Each change of the blacklisting-emulation setting replaces the client settings, keeping
        // the user agent and passing the new flag.
        settingsService.Get(SettingsRegistry.EmulateBlacklisting).Subscribe(emulate =>
        {
            myPhoneHttClient.Settings = new MyPhoneHttpClientSettings(constantProvider.UserAgent, emulate);
        });

        // Replay(1) with RefCount gives late subscribers the current state, and repeated identical
        // states are dropped before logging.
        StateStream = _stateSubj
            .DistinctUntilChanged()
            .Do(state => _log.Debug("State - {MyPhoneManagerState}", state))
            .Replay(1)
            .RefCount();

        // This permanent subscription keeps the replay connected, so the latest state stays cached
        // even with no outside subscribers.
        StateStream.Subscribe();

        // CombineLatest emits only after both sources have emitted. The license is checked first,
        // so an unaccepted license reports LicenseNotAccepted even when the manager is also
        // inactive. When both are true no state is pushed here; the keep-alive methods push
        // Active.
        var isActiveStream = _activeSubj.CombineLatest(licenseService.LicenseAcceptedStream,
                (active, licenseAccepted) =>
                {
                    if (!licenseAccepted)
                        _stateSubj.OnNext(MyPhoneManagerState.LicenseNotAccepted);
                    else if (!active)
                         _stateSubj.OnNext(MyPhoneManagerState.Deactivated);
                    return active && licenseAccepted;
                })
            .DistinctUntilChanged()
            .Do(active => _log.Debug("Active {MyPhoneManagerActive}", active));

        var profileParamsStream = CreateConnectParamsStream(isActiveStream);

        // StartWith makes the first login start without a TriggerReconnectAttempt call. Each
        // reconnect resubscribes to the parameter stream, so login restarts from fresh parameters
        // with counters reset.
        _sessionStream = _reconnectSubj
            .Do(_ => _log.Debug("Reconnect triggered"))
            .StartWith(Unit.Default)
            .SwitchMap(_ => profileParamsStream.SwitchMap(profileParams =>
            {
                // Legacy credentials are set only when ShouldUseLegacyAuthMethod chose legacy, so
                // their presence selects the login path.
                if (profileParams != null)
                {
                    if (profileParams.LegacyCredentials != null)
                        return KeepSessionAliveLegacy(profileParams, counter: 0);

                    return KeepSessionAliveJwt(profileParams, new KeepAliveCtx { Counter = 0, GetNewRefreshToken = false, PrevWrongCredentials = false });
                }

                // Null parameters (inactive or no profile) yield a single null session and no
                // login.
                return Observable.Return(default(IMyPhoneSession));
            }))
            .Replay(1)
            .RefCount();

        // Keeps the session pipeline running permanently, independent of GetSession callers.
        _sessionStream.Subscribe();
    }

    /// <summary>
    /// Because of the SwitchMap, the old pipeline is unsubscribed, which disposes its session
    /// through Observable.Using.
    /// </summary>
    public void TriggerReconnectAttempt()
    {
        _reconnectSubj.OnNext(Unit.Default);
    }

    public IObservable<MyPhoneManagerState> StateStream { get; }

    /// <summary>
    /// Sessions of other profiles map to null instead of being skipped; e.g. a session for profile
    /// "A" read through GetSession("B") shows up as null, so the caller sees its session go away.
    /// </summary>
    public IObservable<IMyPhoneSession?> GetSession(string profileGuid)
    {
        return _sessionStream.Select(session => session?.ProfileGuid == profileGuid ? session : default(IMyPhoneSession));
    }

    public void SetActivityState(bool active)
    {
        _activeSubj.OnNext(active);
    }

    /// <summary>
    /// Emits null when inactive, otherwise follows the active profile. The final
    /// DistinctUntilChanged drops parameter sets that ProfileAuthParams equality treats as
    /// unchanged, so repeats do not restart login.
    /// </summary>
    private IObservable<ProfileAuthParams?> CreateConnectParamsStream(IObservable<bool> isActiveStream)
    {
        return
            isActiveStream.DistinctUntilChanged()
            .SwitchMap(active =>
            {
                if (!active)
                    return Observable.Return(default(ProfileAuthParams));

                return
                    _profileRegistry.GetActiveProfileStream()
                    .SwitchMap(p =>
                    {
                        // With no active profile the state becomes NoProfile and no login is
                        // attempted.
                        if (p == null)
                        {
                            _stateSubj.OnNext(MyPhoneManagerState.NoProfile);
                            return Observable.Return(default(ProfileAuthParams));
                        }

                        return
                            ShouldUseLegacyAuthMethod(p)
                            .Select(useLegacy =>
                            {
                                // Credentials are left null for JWT login; the constructor relies
                                // on this to choose the path.
                                var credential = useLegacy ? new LegacyCredentials(p.Number, p.AuthPassword) : default;
                                // URLs that ToUri cannot convert are dropped, so the list may be
                                // shorter than the profile's own list or empty.
                                var urls = p.MyPhoneUrls.SelectNotNull(url => url.ToUri(UriKind.RelativeOrAbsolute)).ToReadOnlyList();
                                return new ProfileAuthParams(p.Guid, urls, credential);
                            });
                    });
            })
            .DistinctUntilChanged();
    }

    /// <summary>
    /// Legacy is the default when the server version does not parse. Otherwise JWT is used only for
    /// major version 20 or higher with a saved refresh token. Examples: "20.1" with a token gives
    /// JWT; "18.5" gives legacy; "20.1" without a token gives legacy; "abc" gives legacy in every
    /// case. A new saved-token emission re-runs the decision.
    /// </summary>
    private IObservable<bool> ShouldUseLegacyAuthMethod(Profile p)
    {
        return
            _profileRegistry.GetSavedRefreshToken(p.Guid)
            .Select(refreshToken =>
            {
                var useLegacy = true;

                if (Version.TryParse(p.ServerVersion, out var serverVersion))
                {
                    useLegacy = serverVersion.Major < 20 || refreshToken.IsNullOrEmpty();
                }

                return useLegacy;
            });
    }

    /// <summary>
    /// When getNewRefreshToken is true the token comes from TokenUpdater, otherwise from the
    /// profile registry.
    /// </summary>
    private IObservable<IMyPhoneSession> CreateSessionJwt(ProfileAuthParams profileParams, bool getNewRefreshToken)
    {
        var refreshTokenStream = !getNewRefreshToken ? _profileRegistry.GetSavedRefreshToken(profileParams.ProfileGuid) : _tokenUpdater.UpdateToken(profileParams.ProfileGuid);

        return
            refreshTokenStream.SwitchMap<string, IMyPhoneSession>(refreshToken =>
            {
                // An empty token is reported as wrong credentials, which lets KeepSessionAliveJwt
                // retry once with a new token.
                if (refreshToken.IsNullOrEmpty())
                    throw new WrongCredentialsException("Saved refresh token is invalid");

                // JWT login sends empty username and password and authenticates with the refresh
                // token alone.
                var connParams = new ConnectionParameters(profileParams.ProfileGuid, profileParams.Urls, string.Empty, string.Empty, refreshToken, UseJwtAuth: true);

                return _jwtAuthenticator.OpenSession(connParams).SwitchMap<AuthData, IMyPhoneSession>(authData =>
                {
                    // The server version is saved before the support check, so even a version that
                    // is then rejected gets stored.
                    return _profileSettingsService
                        .Save(connParams.ProfileGuid, ProfileSettingsRegistry.ServerVersion, authData.Version.ToString())
                        .SwitchMap(_ =>
                        {
                            if (!MyPhoneCapabilities.IsSupportedVersion(authData.Version))
                            {
                                throw new VersionNotSupportedException(authData.Version);
                            }

                            // Observable.Using disposes the session when this subscription ends,
                            // through a switch, an error or disposal. The session is emitted
                            // first. A later Disconnected status raises NotConnectedException,
                            // which errors the stream so the keep-alive retries. IgnoreElements
                            // passes no values, so the Select only fixes the element type and
                            // never runs.
                            return Observable.Using(
                                () => new MyPhoneSessionImpl(connParams.ProfileGuid, authData, _client, _loggerFactory, _schedulerProvider, _fwProfileParser, _asserts),
                                session =>
                                {
                                    return Observable.StartWith(
                                        session.StatusStream
                                            .Where(status => status == SessionStatus.Disconnected)
                                            .Do(_ => throw new NotConnectedException("Session disconnected"))
                                            .IgnoreElements()
                                            .Select(_ => (IMyPhoneSession)(new object())),
                                        session);
                                });
                        });
                });
            });
    }

    /// <summary>
    /// One instance is shared by every retry of a single JWT keep-alive chain and is mutated by
    /// both the success and failure handlers.
    /// </summary>
    private sealed class KeepAliveCtx
    {
        public int Counter { get; set; }
        public bool GetNewRefreshToken { get; set; }
        public bool PrevWrongCredentials { get; set; }
    }

    /// <summary>
    /// Emits null first, then the session, so subscribers see no session while a login is pending.
    /// Every attempt, including each retry, pushes Active.
    /// </summary>
    private IObservable<IMyPhoneSession?> KeepSessionAliveJwt(ProfileAuthParams profileParams, KeepAliveCtx context)
    {
        _log.Debug("KeepSessionAliveJwt - context={KeepAliveCtx}, params={@ProfileAuthParams}", context, profileParams);
        _stateSubj.OnNext(MyPhoneManagerState.Active);

        return
            Observable.StartWith(
                CreateSessionJwt(profileParams, context.GetNewRefreshToken)
                    .Do(_ =>
                    {
                        _log.Debug("KeepSessionAliveJwt - success");
                        // On success the retry state is cleared, so a later disconnect starts its
                        // backoff from the shortest delay.
                        context.Counter = 0;
                        context.GetNewRefreshToken = false;
                        context.PrevWrongCredentials = false;
                    })
                    .Catch<IMyPhoneSession, Exception>(e =>
                    {
                        // The counter is incremented before the delay is computed, so the first
                        // failure uses 2^1.
                        _log.Debug("Failure #{ConnectionFailureCounter}", ++context.Counter);

                        if (e is WrongCredentialsException)
                        {
                            // The first wrong-credentials failure retries at once with a newly
                            // fetched token. A second one in a row is terminal.
                            if (!context.PrevWrongCredentials)
                            {
                                _log.Error(e, "Fail to log in - wrong credentials. Try to get a new refresh token");
                                context.GetNewRefreshToken = true;
                                context.PrevWrongCredentials = true;
                                return KeepSessionAliveJwt(profileParams, context);
                            }

                            _log.Error(e, "Fail to log in - trigger reprovisioning");
                            _provisioningEventHandler.TriggerReprovisioning();

                            _stateSubj.OnNext(MyPhoneManagerState.WrongCredentials);
                            return Observable.Return(default(IMyPhoneSession));
                        }

                        if (e is BlacklistedException)
                        {
                            _log.Error(e, "Fail to log in - blacklisted");
                            _stateSubj.OnNext(MyPhoneManagerState.Blacklisted);
                            return Observable.Return(default(IMyPhoneSession));
                        }

                        if (e is VersionNotSupportedException)
                        {
                            _log.Error(e, "Fail to log in - Version is out of support");
                            _stateSubj.OnNext(MyPhoneManagerState.NotSupported);
                            // After NotSupported is pushed, the profile registry's active-profile
                            // toggle is called for this profile; no retry follows.
                            _profileRegistry.ToggleActiveProfile(profileParams.ProfileGuid);
                            return Observable.Return(default(IMyPhoneSession));
                        }

                        // Any other failure breaks the run of wrong-credentials failures, so the
                        // next one again gets a token refresh.
                        context.PrevWrongCredentials = false;

                        // Failures 1 to 4 wait 2, 4, 8 and 16 seconds; the fifth and later wait
                        // 32.
                        var reconnectDelay =
                            context.Counter < 5
                                ? Convert.ToInt32(Math.Pow(2, context.Counter))
                                : 32;

                        _log.Error(e, "MyPhone session failed - reconnect in {ReconnectDelay}", reconnectDelay);

                        // The timer runs on the Main scheduler, and the retry reuses the same
                        // context so the counters carry over.
                        return
                            Observable.Timer(TimeSpan.FromSeconds(reconnectDelay), _schedulerProvider.Main)
                                .SwitchMap(_ => KeepSessionAliveJwt(profileParams, context));

                    }),
                default(IMyPhoneSession));
    }

    /// <summary>
    /// The constructor calls this only with legacy credentials set.
    /// </summary>
    private IObservable<IMyPhoneSession> CreateSessionLegacy(ProfileAuthParams profileParams)
    {
        if (profileParams.LegacyCredentials == null)
            throw new WrongCredentialsException("Legacy credentials are invalid");

        var connParams =
            new ConnectionParameters(
                profileParams.ProfileGuid,
                profileParams.Urls,
                profileParams.LegacyCredentials.Username,
                profileParams.LegacyCredentials.Password,
                string.Empty,
                false);

        // Unlike the JWT path, the version is checked before saving, so an unsupported version is
        // never stored here.
        return _legacyAuthenticator.OpenSession(connParams).SwitchMap<AuthData, IMyPhoneSession>(authData =>
        {
            if (!MyPhoneCapabilities.IsSupportedVersion(authData.Version))
            {
                throw new VersionNotSupportedException(authData.Version);
            }

            return
                _profileSettingsService
                    .Save(connParams.ProfileGuid, ProfileSettingsRegistry.ServerVersion, authData.Version.ToString())
                    .SwitchMap(_ =>
                    {
                        // Same session lifetime as in CreateSessionJwt: emit the session, then
                        // turn a Disconnected status into an error that triggers a retry.
                        return
                            Observable.Using(
                                () => new MyPhoneSessionImpl(connParams.ProfileGuid, authData, _client, _loggerFactory, _schedulerProvider, _fwProfileParser, _asserts),
                                session =>
                                {
                                    return
                                        Observable.StartWith(
                                            session.StatusStream
                                                .Where(status => status == SessionStatus.Disconnected)
                                                .Do(_ => throw new NotConnectedException("Session disconnected"))
                                                .IgnoreElements()
                                                .Select(_ => (IMyPhoneSession)(new object())),
                                            session);
                                });
                    });
        });
    }

    /// <summary>
    /// counter is a value parameter captured by the closures: success resets it to zero, each
    /// failure increments it, and its current value is passed to the next retry.
    /// </summary>
    private IObservable<IMyPhoneSession?> KeepSessionAliveLegacy(ProfileAuthParams profileParams, int counter)
    {
        _log.Debug("KeepSessionAliveLegacy params={@ProfileAuthParams} counter={KeepSessionAliveCounter}", profileParams, counter);
        _stateSubj.OnNext(MyPhoneManagerState.Active);

        return
            Observable.StartWith(
                CreateSessionLegacy(profileParams)
                    .Do(_ =>
                    {
                        counter = 0;
                    })
                    .Catch<IMyPhoneSession, Exception>(e =>
                    {
                        _log.Verbose("Failure #{ConnectionFailureCounter}", ++counter);

                        // Legacy login has no token to refresh, so wrong credentials trigger
                        // reprovisioning on the first failure.
                        if (e is WrongCredentialsException)
                        {
                            _log.Error(e, "Fail to log in - trigger reprovisioning");
                            _provisioningEventHandler.TriggerReprovisioning();

                            _stateSubj.OnNext(MyPhoneManagerState.WrongCredentials);
                            return Observable.Return(default(IMyPhoneSession));
                        }

                        if (e is BlacklistedException)
                        {
                            _log.Error(e, "Fail to log in - blacklisted");
                            _stateSubj.OnNext(MyPhoneManagerState.Blacklisted);
                            return Observable.Return(default(IMyPhoneSession));
                        }

                        if (e is VersionNotSupportedException)
                        {
                            _log.Error(e, "Fail to log in - Version is out of support");
                            _stateSubj.OnNext(MyPhoneManagerState.NotSupported);
                            _profileRegistry.ToggleActiveProfile(profileParams.ProfileGuid);
                            return Observable.Return(default(IMyPhoneSession));
                        }

                        var reconnectDelay =
                            counter < 5
                                ? Convert.ToInt32(Math.Pow(2, counter))
                                : 32;

                        // From the third failure on, 0 to 4 seconds are added; e.g. failure 3
                        // waits 8 to 12 seconds, and failure 6 waits 32 to 36.
                        if (counter > 2)
                        {
                            reconnectDelay += Random.Shared.Next(5);
                        }

                        _log.Error(e, "MyPhone session failed - reconnect in {ReconnectDelay}", reconnectDelay);

                        return
                            Observable.Timer(TimeSpan.FromSeconds(reconnectDelay), _schedulerProvider.Main)
                                .SwitchMap(_ => KeepSessionAliveLegacy(profileParams, counter));

                    }),
                default(IMyPhoneSession));
    }
}
