using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Linq;
using Destructurama.Attributed;
using Serilog;
using _talraNo.Data.Util;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;

namespace _talraNo.Data.Network.MyPhone.Authentication;

using Result = _talraNo.Data.Util.Result<UrlSet>;

public record SessionInfo(string Pass, string SessionId, Version Version, TimeSpan StreamReadTimeout);

public record WebClientAuthorization(AccessToken Token, bool TwoFACodeRequired, bool TwoFAConfigRequired);

public record LoginOptions(bool Google, bool Microsoft);

public record AccessToken(string Token, string Type)
{
    /// <summary>
    /// Masked so logging the token, as OpenSession does with AuthInfo, never writes its value.
    /// </summary>
    [LogMasked] public string Token { get; init; } = Token;

    public ImmutableDictionary<string, string> GetAuthHeader()
    {
        var headers = ImmutableDictionary.CreateBuilder<string, string>();
        // Builds a header such as "Bearer abc" from the type and token, separated by one space.
        headers.Add("Authorization", $"{Type} {Token}");
        return headers.ToImmutable();
    }
}

public record struct RefreshToken([property: LogMasked] string Value)
{
    public bool IsEmpty() => Value.IsEmpty();
}

public class JwtAuthenticator(
    IHttpClient client,
    IProfileRegistry profileRegistry,
    IProfileSettingsService profileSettingsService,
    ITokenService tokenService,
    ILoggerFactory loggerFactory,
    ISchedulerProvider schedulerProvider) : IMyPhoneAuthenticator
{
    private readonly ILogger _log = loggerFactory.Get<JwtAuthenticator>();

    public IObservable<AuthData> OpenSession(ConnectionParameters parameters)
    {
        // Each url is reduced to its base url first, so differing paths on one server give the
        // same url set.
        var urlSets = parameters.Urls
            .Select(url => MyPhoneUrlUtils.CreateFromBaseUrl(MyPhoneUrlUtils.GetBaseUrl(url)))
            .ToList();

        // SwitchMap drops any earlier session attempt if another url is emitted, though SelectUrl
        // emits at most one.
        return SelectUrl(urlSets)
            .SwitchMap(urlSet =>
            {
                _log.Debug("Selected urlSet - {SelectedUrl}", urlSet);
                return UpdateTokenAndCreateSession(parameters, urlSet);
            })
            .Do(authInfo => { _log.Debug("OpenSession - success, params => {@ConnectionParameters}, authInfo => {@AuthInfo}", parameters, authInfo); },
                error => { _log.Debug(error, "OpenSession - failure, params => {@ConnectionParameters}", parameters); });
    }

    private IObservable<AuthData> UpdateTokenAndCreateSession(ConnectionParameters parameters, UrlSet urlSet)
    {
        return tokenService
            .UpdateAccessToken(urlSet.BaseUrl, new RefreshToken(parameters.RefreshToken))
            .Do(_ => _log.Debug("Token updated"),
                e => _log.Error(e, "Failed to update token"))
            .SwitchMap(accessToken =>
                tokenService.SaveAccessToken(parameters.ProfileGuid, accessToken)
                    .SwitchMap(_ => CreateSession(urlSet, accessToken))
            );
    }

    public IObservable<AuthData> CreateSession(UrlSet urlSet, AccessToken accessToken)
    {
        return tokenService.CreateMyPhoneSession(urlSet.BaseUrl, accessToken)
            .Select(sessionInfo => new AuthData(sessionInfo.SessionId, sessionInfo.Pass, urlSet, sessionInfo.Version,
                sessionInfo.StreamReadTimeout
            ));
    }

    private IObservable<UrlSet> SelectUrl(IList<UrlSet> urlSets)
    {
        if (urlSets.Count == 0)
        {
            // Thrown at once rather than as an observable error, so the caller fails before
            // subscribing.
            throw new WrongCredentialsException("No urlSets to connect", null);
        }

        /* Special case - if we have single urlSet, do not "race". */
        if (urlSets.Count == 1)
        {
            return Observable.Return(urlSets.First());
        }

        /* Else try to connect to all urlSets at once and take the first one that succeeds */
        IObservable<Result> checkDevice(UrlSet urlSet) => client
            .PerformRequest(new Request(urlSet.BaseUrl, Request.HttpMethod.Get, Request.NoHeaders), schedulerProvider.Main)
            .Select(_ => urlSet)
            .ToResult();

        // Collects results in the order they arrive, so the first success in the list is the
        // server that answered first.
        IObservable<ImmutableList<Result>> signal = urlSets
            .Select(checkDevice)
            .Merge()
            .Scan(ImmutableList<Result>.Empty, (acc, result) => acc.Add(result));

        // Stops at the first successful check, or once every check has answered and all failed;
        // Take(1) then drops the remaining requests.
        IObservable<ImmutableList<Result>> selected = signal
            .Where(results => results.Any(x => x.IsSuccess()) || results.Count == urlSets.Count)
            .Take(1);

        return selected.Select(results =>
        {
            // Reached only after every url has failed; all their errors are reported together.
            if (results.All(x => x.IsFailure()))
            {
                throw new AggregateException("Failed to select urlSet", results.SelectNotNull(x => x.GetError()));
            }

            return results.First(x => x.IsSuccess()).GetValue() ?? throw new Exception("result must have a value here");
        });
    }
}
