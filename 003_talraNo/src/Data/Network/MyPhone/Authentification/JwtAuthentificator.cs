/*
 * Opens a MyPhone session from connection parameters by choosing a reachable URL set, then
 * authenticating with an access token. When several URLs are given, SelectUrl probes them all at
 * once and keeps the first one that answers. LoadAccessToken reads the token as JSON from the
 * profile's secure settings. If no usable token is stored, or the server rejects the stored one
 * with WrongCredentialsException, UpdateTokenAndCreateSession exchanges the refresh token for a
 * new access token, saves it, and creates the session with it. The steps are chained through
 * SwitchMap, so each stage starts only after the stage before it emits.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text.Json;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using JetBrains.Annotations;
using Serilog;
using Unit = System.Reactive.Unit;
using Version = System.Version;
using ILogger = Serilog.ILogger;
using ILoggerFactory = _talraNo.Data.Util.ILoggerFactory;

namespace _talraNo.Data.Network.MyPhone.Authentification;

[UsedImplicitly]
public class JwtAuthentificator : IMyPhoneAuthenticator
{
    private readonly ILogger _log;
    private readonly IHttpClient _client;
    private readonly ITokenService _tokenService;
    private readonly IProfileSettingsService _profileSettingsService;

    private Version? _minVersion;

    public JwtAuthentificator(IHttpClient client, IProfileRegistry profileRegistry,
        IProfileSettingsService profileSettingsService, ITokenService tokenService, ILoggerFactory loggerFactory)
    {
        _client = client;
        _tokenService = tokenService;
        _profileSettingsService = profileSettingsService;
        _log = loggerFactory.Get<JwtAuthentificator>();
    }

    public IObservable<AuthData> OpenSession(ConnectionParameters parameters)
    {
        // Each configured URL becomes a set of base URL, original URL and channel URL, all derived
        // by MyPhoneUrlUtils.
        var urlSets = parameters.Urls
            .Select(url =>
            {
                var baseUrl = MyPhoneUrlUtils.GetBaseUrl(url);
                var channelUrl = MyPhoneUrlUtils.GetChannelUrl(url);
                return new UrlSet(baseUrl, url, channelUrl);
            }).ToList();

        return SelectUrl(urlSets)
            .SwitchMap(urlSet =>
            {
                _log.Debug("Selected urlSet - {SelectedUrl}", urlSet);

                return LoadAccessToken(parameters.ProfileGuid)
                    .SwitchMap(loadedAccessToken =>
                    {
                        // Null covers three cases: nothing is stored, the stored text is empty, or
                        // the stored JSON failed to parse.
                        if (loadedAccessToken == null)
                        {
                            _log.Debug("The token is not loaded - renew");
                            return UpdateTokenAndCreateSession(parameters, urlSet);
                        }

                        _log.Debug("The token is loaded - use it");
                        // Only WrongCredentialsException leads to one retry with a freshly
                        // obtained token. Errors from that retry are not caught here, so a second
                        // rejection ends the session attempt.
                        return CreateSession(urlSet, loadedAccessToken).Catch((Exception e) =>
                        {
                            if (e is WrongCredentialsException)
                            {
                                _log.Warning(e, "Failed to create session with the saved token, get a new one and try again.");
                                return UpdateTokenAndCreateSession(parameters, urlSet);
                            }

                            _log.Error(e, "Failed to create session");
                            throw e;
                        });
                    });
            })
            .Do(authInfo =>
            {
                _log.Debug("OpenSession - success, params => {@ConnectionParameters}, authInfo => {@AuthInfo}",
                    parameters, authInfo);
            }, error =>
            {
                _log.Debug(error, "OpenSession - failure, params => {@ConnectionParameters}", parameters);
            });
    }

    private IObservable<AuthData> UpdateTokenAndCreateSession(ConnectionParameters parameters, UrlSet urlSet)
    {
        // The refresh token is exchanged against the selected base URL. A failure is logged and
        // then propagates to the caller.
        return _tokenService.UpdateAccessToken(urlSet.BaseUrl, parameters.RefreshToken)
            .Do(_ => _log.Debug("Token updated"),
                e => { _log.Error(e, "Failed to update token"); })
            .SwitchMap(accessToken =>
            {
                // The new token is saved before the session is created, so it stays stored even if
                // session creation later fails.
                return SaveAccessToken(parameters.ProfileGuid, accessToken)
                    .SwitchMap(_ => CreateSession(urlSet, accessToken));
            });
    }

    public IObservable<AuthData> CreateSession(UrlSet urlSet, AccessToken accessToken)
    {
        return _tokenService.CreateMyphoneSession(urlSet.BaseUrl, accessToken)
            .Select(sessionInfo => new AuthData(sessionInfo.SessionId, sessionInfo.Pass, urlSet, sessionInfo.Version,
                sessionInfo.StreamReadTimeout));
    }

    public void SetMinimumServerVersion(Version minVersion)
    {
        _minVersion = minVersion;
    }

    private IObservable<AccessToken?> LoadAccessToken(string profileGuid)
    {
        // Take(1) reads the current setting once and completes, so the pipeline does not react to
        // later changes.
        return _profileSettingsService.SecureLoad(profileGuid, ProfileSettingsRegistry.AccessToken)
            .Take(1)
            .Select(accessTokenText =>
            {
                // Empty text counts as no token. A parse failure is logged and also returns null,
                // which makes OpenSession renew the token.
                if (accessTokenText.IsEmpty()) return null;

                try
                {
                    return JsonSerializer.Deserialize<AccessToken>(accessTokenText);
                }
                catch (Exception e)
                {
                    _log.Error(e, "Access token loading failure");
                    return null;
                }
            });
    }

    private IObservable<Unit> SaveAccessToken(string profileGuid, AccessToken accessToken)
    {
        // Defer postpones serialization until subscription, so a serialization error arrives as an
        // observable error instead of a throw when this method is called.
        return Observable.Defer(() =>
        {
            var accessTokenJson = JsonSerializer.Serialize(accessToken) ?? throw new Exception("Failed to deserialize access token");
            return _profileSettingsService.SecureSave(profileGuid, ProfileSettingsRegistry.AccessToken,
                accessTokenJson);
        });
    }
    
    private IObservable<UrlSet> SelectUrl(IList<UrlSet> urlSets)
    {
        // This throws directly when OpenSession is called, because SelectUrl is invoked before any
        // subscription exists.
        if (urlSets.Count == 0) throw new WrongCredentialsException("No urlSets to connect", null);
        // With a single URL there is nothing to choose between, so it is used without probing.
        if (urlSets.Count == 1) return Observable.Return(urlSets.First());

        // Sends an unauthenticated GET to every base URL at once and wraps each outcome in a
        // Result, so one failure does not end the merged stream. Outcomes are collected in arrival
        // order. The filter lets the list through at the first success or once every URL has
        // answered, and Take(1) then stops listening. Example: with three URLs, if the first reply
        // is a failure and the second is a success, the list [failure, success] passes and the
        // remaining probe is ignored.
        return urlSets
            .Select(urlSet =>
                _client
                    .PerformRequest(new Request(urlSet.BaseUrl, Request.HttpMethod.Get, Request.NoHeaders, null, false))
                    .Select(_ => urlSet)
                    .ToResult())
            .Merge()
            .Scan(ImmutableList<Result<UrlSet>>.Empty, (acc, result) => acc.Add(result))
            .Where(results => results.Any(x => x.IsSuccess()) || results.Count == urlSets.Count)
            .Take(1)
            .Select(results =>
            {
                // Reached only when every URL has failed; all collected errors are reported
                // together.
                if (results.All(x => x.IsFailure()))
                {
                    throw new AggregateException("Failed to select urlSet", results.SelectNotNull(x => x.GetError()));
                }

                // Picks the earliest success to arrive, which is the fastest reachable server, not
                // the first one in the list.
                return results.First(x => x.IsSuccess()).GetValue() ??
                       throw new Exception("result must have a value here");
            });
    }
}
