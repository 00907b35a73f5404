/*
 * Logs in to a phone server in two rounds. First it sends a login without a password to every
 * candidate URL at once, and it checks each reply as it arrives. The first successful reply picks
 * the server and gives a session id and a nonce. A second login then sends a pass, which is the
 * MD5 hex of the password joined to that nonce. The final reply yields AuthData, and its pass is
 * built again from the newer nonce.
 */
using _talraNo.Data.Network.Http;
using _talraNo.Data.Util;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using Serilog;
using System;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Security.Cryptography;
using System.Text;

namespace _talraNo.Data.Network.MyPhone;

public class LegacyAuthenticator : IMyPhoneAuthenticator
{
    /// <summary>
    /// Keeps each first-round reply paired with the URL that produced it, so the chosen server's
    /// URL is known later.
    /// </summary>
    private record LoginData(GenericMessage Response, string Url);

    /// <summary>
    /// Carries the result of the first round: the chosen URL, its session id, the pass built from
    /// the first nonce, and the parsed server version.
    /// </summary>
    private record SelectedServer(string Url, string SessionId, string Pass, System.Version Version);

    private readonly IMyPhoneHttpClient _httpClient;
    private readonly IConstantProvider _constantProvider;
    private readonly ILogger _log;
    /// <summary>
    /// Every first-round reply is compared against this value; SetMinimumServerVersion replaces it
    /// for later sessions.
    /// </summary>
    private System.Version _minimumVersion = new System.Version(18, 0, 0, 0);

    public LegacyAuthenticator(IMyPhoneHttpClient httpClient, IConstantProvider constantProvider, ILoggerFactory loggerFactory)
    {
        _httpClient = httpClient;
        _constantProvider = constantProvider;
        _log = loggerFactory.Get<LegacyAuthenticator>();
    }

    public IObservable<AuthData> OpenSession(ConnectionParameters parameters)
    {
        // The password is null here, so this probe only obtains a session id, a nonce and the
        // server version.
        var loginMsg = CreateLoginReq(parameters.Login, null);

        return parameters.Urls
            .Select(url =>
                _httpClient.Request(url, string.Empty, loginMsg.ToGm())!
                    .ToResult((gm) => new LoginData(gm, url)))
            .Merge()
            .Scan(ImmutableList<Result<LoginData>>.Empty, (results, result) =>
            {
                // An unauthorized or blacklisted HTTP error is rethrown here and ends the whole
                // stream; any other error is only recorded, so another URL can still succeed.
                _ = result.OnError(error =>
                {
                    ThrowIfCriticalError(error);
                })
                .OnSuccess(loginData =>
                {
                    ThrowIfIncompatibleVersion(loginData.Response);
                });

                return results.Add(result);
            })
            .Where(results => results.Any(result => result.IsSuccess()) || results.Count == parameters.Urls.Count)
            .Take(1) // ignore other values
            .Select(results => SelectServer(parameters, results))
            .SwitchMap(authData =>
            {
                return Authorize(parameters, authData);
            }).Do(authData =>
            {
                _log.Debug("OpenSession - success, {@AuthData}", authData);
            }, e =>
            {
                _log.Error(e, "OpenSession - failed");
            });
    }

    private IObservable<AuthData> Authorize(ConnectionParameters parameters, SelectedServer selectedServer)
    {
        var loginReq = CreateLoginReq(parameters.Login, selectedServer.Pass);

        return _httpClient.Request(selectedServer.Url, selectedServer.SessionId, loginReq.ToGm())!
            .ToResult()
            .Select(result =>
            {
                // A transport error is rethrown, so subscribers receive it as OnError.
                result.OnError(error =>
                {
                    throw error;
                });

                var genericMessage = result.GetValue() ?? throw new InvalidDataException();

                // An Acknowledge means the server did not return a login response: a failed one
                // becomes ServerException, and a successful one is still rejected.
                if (genericMessage.Acknowledge != null)
                {
                    if (!genericMessage.Acknowledge.Success)
                    {
                        throw new ServerException(
                            genericMessage.Acknowledge.ErrorType,
                            genericMessage.Acknowledge.ErrorCode,
                            genericMessage.Acknowledge.ExceptionMessage);
                    }

                    throw new InvalidDataException("Unexpected response");
                }

                var info = genericMessage.LoginResponse ?? throw new InvalidDataException($"Unexpected response {genericMessage.MessageId}");

                if (!info.IsAuthenticated)
                {
                    throw new WrongCredentialsException("Not authenticated");
                }

                // Waits twice the server's AddpTimeout, so 30000 ms gives a read timeout of 60
                // seconds.
                var streamReadTimeout = TimeSpan.FromMilliseconds(info.AddpTimeout * 2);
                var UrlSet = new UrlSet(MyPhoneUrlUtils.GetBaseUrl(selectedServer.Url), selectedServer.Url, MyPhoneUrlUtils.GetChannelUrl(selectedServer.Url));

                return new AuthData(info.SessionId, CreatePass(parameters.Password, info.Nonce), UrlSet, selectedServer.Version, streamReadTimeout);
            });
    }

    private static SelectedServer SelectServer(ConnectionParameters parameters, ImmutableList<Result<LoginData>> results)
    {
        // Takes the first success in arrival order. If every result failed, all their errors are
        // thrown together.
        var success = results.Select(result => result.GetValue()).Where(result => result != null).FirstOrDefault();
        if (success == null)
        {
            throw new AggregateException(results.Select(x => x.GetError()));
        }

        var loginInfo = success.Response.LoginResponse!;

        if (loginInfo.IsAuthenticated)
        {
            throw new WrongCredentialsException(loginInfo.ValidationMessage);
        }

        // An unparseable PbxVersion leaves version null, and it falls back to 0.0.0.0.
        System.Version.TryParse(loginInfo.PbxVersion, out var version);
        return new SelectedServer(success.Url, loginInfo.SessionId, CreatePass(parameters.Password, loginInfo.Nonce), version ?? new System.Version(0, 0, 0, 0));
    }

    private void ThrowIfIncompatibleVersion(GenericMessage response)
    {
        if (response.LoginResponse == null)
        {
            throw new VersionException(new System.Version(0, 0, 0, 0), "Failed to get server version");
        }

        System.Version.TryParse(response.LoginResponse.PbxVersion, out var serverVersion);

        // An unparseable version parses to null, which compares as lower, so it is also rejected.
        if (serverVersion < _minimumVersion)
        {
            throw new VersionException(serverVersion!);
        }
    }

    private Login CreateLoginReq(string login, string? password)
    {
        return new Login
        {
            User = login,
            Password = password,
            ProtocolVersion = MyPhoneConstants.PROTOCOL_VERSION,
            ClientInfo = _constantProvider.UserAgent,
            ClientVersion = MyPhoneConstants.CLIENT_VERSION
        };
    }

    /// <summary>
    /// Turns the two HTTP codes into typed exceptions; every other error returns without throwing.
    /// </summary>
    private static void ThrowIfCriticalError(Exception error)
    {
        if (error is HttpException httpException)
        {
            if (httpException.Code == MyPhoneConstants.HTTP_CODE_UNAUTHORIZED)
            {
                throw new WrongCredentialsException();
            }
            else if (httpException.Code == MyPhoneConstants.HTTP_CODE_BLACKLISTED)
            {
                throw new BlacklistedException();
            }
        }
    }

    /// <summary>
    /// Joins the password and the nonce, hashes them with MD5 and renders the 16 bytes as 32 hex
    /// characters.
    /// </summary>
    private static string CreatePass(string password, string nonce)
    {
        return BinaryToString(MD5.HashData(Encoding.UTF8.GetBytes(password + nonce)));
    }

    private static string BinaryToString(byte[] bytes, bool upperCase = true)
    {
        var builder = new StringBuilder();

        // Gives every byte two digits, so 0x0A becomes "0A" in upper case or "0a" in lower case.
        var format = upperCase ? "{0:X02}" : "{0:x02}";
        foreach (var b in bytes)
        {
            builder.AppendFormat(format, b);
        }

        return builder.ToString();
    }

    public void SetMinimumServerVersion(System.Version minVersion)
    {
        _minimumVersion = minVersion;
    }
}
