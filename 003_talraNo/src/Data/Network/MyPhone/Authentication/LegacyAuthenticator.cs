/*
 * Logs in to a phone server in two rounds. A password-less login goes to every candidate URL at
 * once, and the first usable answer picks the server and its nonce. A second login carrying the
 * hashed password then goes to that server alone. OpenSession drives the chain, SelectServer turns
 * the first-round results into a chosen server, and Authorize checks the second reply and builds
 * the session data. Unauthorized and blacklisted HTTP codes abort the whole attempt, while other
 * per-URL failures are tolerated.
 */
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Security.Cryptography;
using System.Text;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Util;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using Serilog;

namespace _talraNo.Data.Network.MyPhone.Authentication;

public class LegacyAuthenticator : IMyPhoneAuthenticator
{
    /// <summary>
    /// Pairs a first-round reply with the URL it came from, so the chosen server's address survives
    /// the merge.
    /// </summary>
    private sealed record LoginData(GenericMessage Response, Uri Url);

    /// <summary>
    /// Server picked in the first round; Pass is the hash of the password and that round's nonce,
    /// sent as the second-round password.
    /// </summary>
    private sealed record SelectedServer(Uri Url, string SessionId, string Pass, Version Version);

    private readonly IMyPhoneHttpClient _httpClient;
    private readonly IConstantProvider _constantProvider;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _log;

    public LegacyAuthenticator(
        IMyPhoneHttpClient httpClient,
        IConstantProvider constantProvider,
        ILoggerFactory loggerFactory,
        ISchedulerProvider schedulerProvider
    )
    {
        _httpClient = httpClient;
        _constantProvider = constantProvider;
        _schedulerProvider = schedulerProvider;
        _log = loggerFactory.Get<LegacyAuthenticator>();
    }

    public IObservable<AuthData> OpenSession(ConnectionParameters parameters)
    {
        // Null password: this round only fetches the session id and nonce that SelectServer hashes
        // the password with.
        var loginMsg = CreateLoginReq(parameters.Login, null);
        // Results are collected until one succeeds or every URL has answered. For example, with
        // three URLs where the first two fail and the third succeeds, the third arrival passes the
        // filter, Take(1) drops any later replies, and only then is one server authorized.
        var authData =
            parameters.Urls
                .Select(
                    url => _httpClient.Request(
                            url,
                            string.Empty,
                            loginMsg.ToGm(),
                            _schedulerProvider.Main
                        )
                        .ToResult(gm => new LoginData(gm, url))
                )
                .Merge()
                // Do not fail in case of even one successful request.
                .Scan(
                    ImmutableList<Result<LoginData>>.Empty,
                    (results, result) =>
                    {
                        // Each result is appended in arrival order; a critical HTTP error is
                        // rethrown here, ending the whole observable even while other URLs are
                        // pending.
                        result.OnError(
                            error =>
                            {
                                ThrowIfCriticalError(error);
                            }
                        );
                        return results.Add(result);
                    }
                )
                .Where(
                    results => results.Any(result => result.IsSuccess())
                               || results.Count == parameters.Urls.Count
                )
                // Block on first response, we can discard pending requests.
                .Take(1)
                .Select(results => SelectServer(parameters, results))
                .SwitchMap(
                    authData =>
                    {
                        return Authorize(parameters, authData);
                    }
                );

        return authData
            .Do(
                authData => _log.Debug("OpenSession - success, {@AuthData}", authData),
                e => _log.Error(e, "OpenSession - failed")
            );
    }

    private IObservable<AuthData> Authorize(
        ConnectionParameters parameters,
        SelectedServer selectedServer
    )
    {
        // The second round repeats the login with the nonce-based hash and the session id from the
        // first round.
        var loginMsg = CreateLoginReq(parameters.Login, selectedServer.Pass);
        return _httpClient.Request(
                selectedServer.Url,
                selectedServer.SessionId,
                loginMsg.ToGm(),
                _schedulerProvider.Main
            )
            .ToResult()
            .Select(
                result =>
                {
                    // A transport failure is rethrown unchanged to subscribers.
                    result.OnError(
                        error =>
                        {
                            // Propagate the error.
                            throw error;
                        }
                    );
                    var gm = result.GetValue() ?? throw new InvalidDataException();
                    // Any acknowledgment ends the flow: a failed one becomes a ServerException
                    // with the server's details, and even a successful one is rejected, since only
                    // a login response is accepted here.
                    if (gm.Acknowledge != null)
                    {
                        if (!gm.Acknowledge.Success)
                        {
                            throw new ServerException(
                                gm.Acknowledge.ErrorType,
                                gm.Acknowledge.ErrorCode,
                                gm.Acknowledge.Parameters,
                                gm.Acknowledge.ExceptionMessage
                            );
                        }
                        else
                        {
                            throw new InvalidDataException("Unexpected response");
                        }
                    }

                    var response = gm.LoginResponse
                                   ?? throw new InvalidDataException(
                                       $"Unexpected response {gm.MessageId}"
                                   );

                    // A login response that is not authenticated means the hashed password was
                    // refused.
                    if (!response.IsAuthenticated)
                    {
                        throw new WrongCredentialsException("Not authenticated");
                    }

                    // Keep-alive is twice the server timeout read as milliseconds; e.g.
                    // AddpTimeout 15000 gives a 30-second interval.
                    var keepAliveInterval =
                        TimeSpan.FromMilliseconds(response.AddpTimeout * 2, 0);

                    var urlSet = new UrlSet(
                        MyPhoneUrlUtils.GetBaseUrl(selectedServer.Url),
                        selectedServer.Url,
                        MyPhoneUrlUtils.GetChannelUrl(selectedServer.Url)
                    );
                    // Pass is rehashed with the nonce from this second reply, not the first-round
                    // one.
                    return new AuthData(
                        response.SessionId,
                        CreatePass(parameters.Password, response.Nonce),
                        urlSet,
                        selectedServer.Version,
                        keepAliveInterval
                    );
                }
            );
    }

    private static SelectedServer SelectServer(
        ConnectionParameters parameters,
        ImmutableList<Result<LoginData>> results
    )
    {
        // Takes the first successful result in arrival order; if there is none, all collected
        // errors are thrown together.
        var result = results.Select(result => result.GetValue())
            .FirstOrDefault(result => result != null);

        if (result == null)
        {
            throw new AggregateException(results.Select(x => x.GetError()));
        }

        var response = result.Response.LoginResponse;
        // The password-less first round must not come back authenticated; if it does, the server's
        // validation message is thrown as wrong credentials.
        if (response.IsAuthenticated)
        {
            throw new WrongCredentialsException(response.ValidationMessage);
        }

        // An unparsable PbxVersion leaves version null, so it falls back to 0.0.0.0.
        Version.TryParse(response.PbxVersion, out var version);
        return new SelectedServer(
            result.Url,
            response.SessionId,
            CreatePass(parameters.Password, response.Nonce),
            version ?? new Version(0, 0, 0, 0)
        );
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
    /// Only the unauthorized and blacklisted HTTP codes, located through GetCause, are critical;
    /// any other error returns here and stays a failed result.
    /// </summary>
    private static void ThrowIfCriticalError(Exception error)
    {
        var httpError = error.GetCause<HttpException>();
        if (httpError != null)
        {
            if (httpError.Code == MyPhoneConstants.HTTP_CODE_UNAUTHORIZED)
            {
                throw new WrongCredentialsException();
            }

            if (httpError.Code == MyPhoneConstants.HTTP_CODE_BLACKLISTED)
            {
                throw new BlacklistedException();
            }
        }
    }

    private static string CreatePass(string password, string nonce)
    {
        // Hex of the MD5 digest of password followed by nonce in UTF-8, always 32 characters; e.g.
        // a digest starting with byte 10 starts with 0A.
        return BinaryToString(MD5.HashData(Encoding.UTF8.GetBytes(password + nonce)));
    }

    /// <summary>
    /// Each byte becomes exactly two zero-padded hex digits, upper- or lowercase per the flag.
    /// </summary>
    private static string BinaryToString(byte[] bytes, bool upperCase = true)
    {
        var sb = new StringBuilder();
        foreach (var t in bytes)
        {
            if (upperCase)
            {
                sb.AppendFormat("{0:X02}", t);
            }
            else
            {
                sb.AppendFormat("{0:x02}", t);
            }
        }

        return sb.ToString();
    }
}
