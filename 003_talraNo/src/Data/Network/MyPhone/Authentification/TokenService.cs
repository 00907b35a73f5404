/*
 * Calls a server's login and session endpoints through IHttpClient and turns the JSON replies into
 * login options, access tokens and session data. Each public method builds a URL from the given
 * base and sends one request through PerformRequest. It then checks that a buffered Response came
 * back and deserializes its body into one of the DTO classes below. The token and session calls
 * pass their errors through RethrowMappedException, which turns HTTP 401 and 403 into dedicated
 * exceptions; GetLoginOptions does not. Nothing is kept between calls, so callers must pass the
 * token from WebclientLogin or UpdateAccessToken into CreateMyphoneSession themselves.
 */
using System.Security.Authentication;
using System.Text.Json;
using System.Text.Json.Serialization;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Util;
using ILogger = Serilog.ILogger;

namespace _talraNo.Data.Network.MyPhone.Authentification;

internal class TokenService : ITokenService
{
    private readonly IHttpClient _httpClient;
    private readonly IConstantProvider _constantProvider;
    private readonly ILogger _log;
    /// <summary>
    /// Used only for SessionResponse, whose properties carry no JsonPropertyName, so reply keys in
    /// any letter case still bind.
    /// </summary>
    private readonly JsonSerializerOptions _caseInsensitiveOptions = new() { PropertyNameCaseInsensitive = true };

    /// <summary>
    /// Compared case-insensitively with the login Status to set the two-factor flag.
    /// </summary>
    private const string REQUIRE_2_FA = "Required2FA";

    /// <summary>
    /// These paths have no leading slash, so Uri resolution keeps the base path only when it ends
    /// in a slash. A base path ending in /app/ keeps app, while one ending in /app drops it.
    /// </summary>
    private const string REFRESH_ENDPOINT = "connect/token";
    private const string GET_ACCESS_TOKEN_ENDPOINT = "webclient/api/Login/GetAccessToken";
    private const string CREATE_SESSION_ENDPOINT = "webclient/api/MyPhone/session";

    public TokenService(IHttpClient httpClient, IConstantProvider constantProvider, ILoggerFactory loggerFactory)
    {
        _httpClient = httpClient;
        _constantProvider = constantProvider;
        _log = loggerFactory.Get<TokenService>();
    }

    public IObservable<LoginOptions> GetLoginOptions(Uri baseUrl)
    {
        // The leading slash resolves this path from the server root, so any path in baseUrl is
        // replaced.
        var url = new Uri(baseUrl, WEBCLIENT_SIGNIN_OPTIONS);

        var request = new Request(url.AbsoluteUri, Request.HttpMethod.Get);
        return _httpClient.PerformRequest(request)
            .Select(response_ =>
            {
                // Only a buffered Response has a body to parse; a StreamResponse or any other type
                // fails the sequence.
                if (response_ is not Response response)
                {
                    throw new Exception("Unexpected response type");
                }

                // Default options are case-sensitive and both flags are JsonRequired, so a missing
                // or differently cased key throws JsonException.
                var optionsResponse = JsonSerializer.Deserialize<OptionsResponse>(response.GetContent()) 
                    ?? throw new Exception("failed to deserialize the response");

                return new LoginOptions(optionsResponse.IsGoogleSignInAllowed, optionsResponse.IsMicrosotSignInAllowed);
            });
    }

    public IObservable<WebclientAuthorization> WebclientLogin(
        Uri baseUrl,
        string username,
        string password,
        string securityCode = "")
    {
        // Serialized with default options, so the keys keep their casing: Password, Username and
        // SecurityCode. SecurityCode is empty unless a code is passed.
        var payload = new IPayload.Json(
            JsonSerializer.Serialize(new { Password = password, Username = username, SecurityCode = securityCode })
        );
        // A URL that cannot be built becomes an error sequence rather than a thrown exception.
        if(!Uri.TryCreate(baseUrl, GET_ACCESS_TOKEN_ENDPOINT, out var url)) {
            return RxExtensions.Error<WebclientAuthorization>( new Exception("Url is incorrect") );
        }

        var request = new Request(url.AbsoluteUri, Request.HttpMethod.Post, payload: payload);
        return _httpClient.PerformRequest(request)
            .Select(response_ =>
            {
                if (response_ is not Response response)
                {
                    throw new Exception("Unexpected response type");
                }

                using var stream = response.GetContent();
                var result = JsonSerializer.Deserialize<WebclientLoginResponse>(stream)
                    ?? throw new Exception("failed to deserialize the response");

                // The token is null when the reply's Token is null. The second flag is the
                // Required2FA status check, and the third only records whether a TwoFactorAuth
                // object was present.
                return new WebclientAuthorization(
                    result.Token != null
                        ? new AccessToken(result.Token.AccessToken, result.Token.TokenType)
                        : null,
                    result.Status.Equals(REQUIRE_2_FA, StringComparison.OrdinalIgnoreCase),
                    result.TwoFactorAuth != null
                );
            })
            .Do(
                _ =>  _log.Debug("UpdateAccessToken - success"),
                e => _log.Error(e, "UpdateAccessToken - failed")
            )
            .Catch<WebclientAuthorization, Exception>(RethrowMappedException);
    }

    public IObservable<AccessToken> UpdateAccessToken(string baseUrl, string refreshToken)
    {
        // An empty refresh token fails at once, without a network call.
        if (refreshToken.IsEmpty())
        {
            return RxExtensions.Error<AccessToken>(new InvalidCredentialException("refresh token must not be empty"));
        }

        // Sent as multipart form data by PerformRegularRequestAsync, one part per pair.
        var payload = (IPayload)new IPayload.FormData(
            [
                ("grant_type", "refresh_token"),
                ("client_id", "BRIVOLIADesktopApp"),
                ("refresh_token", refreshToken)
            ]
        );

        // Plain concatenation, so baseUrl must end with a slash: a base path ending in /auth/
        // gives /auth/connect/token.
        var request = new Request(baseUrl + REFRESH_ENDPOINT, Request.HttpMethod.Post, payload: payload);

        return _httpClient.PerformRequest(request)
            .Select(response_ =>
            {
                if (response_ is not Response response)
                {
                    throw new Exception("Unexpected response type");
                }

                using var stream = response.GetContent();
                var result = JsonSerializer.Deserialize<UpdateAccessTokenResponse>(stream)
                    ?? throw new Exception("failed to deserialize the response");

                // expires_in and refresh_token are read into the DTO but are not passed on.
                return new AccessToken(result.AccessToken, result.TokenType);
            })
            .Do(
                _ => _log.Debug("UpdateAccessToken - success"),
                e => _log.Error(e, "UpdateAccessToken - failed")
            )
            .Catch<AccessToken, Exception>(RethrowMappedException);
    }

    public IObservable<SessionInfo> CreateMyphoneSession(string baseUrl, AccessToken accessToken)
    {
        // GetAuthHeader yields one key/value pair, which becomes the only request header.
        var header = accessToken.GetAuthHeader();
        var builder = ImmutableDictionary.CreateBuilder<string, string>();
        builder.Add(header);

        var headers = builder.ToImmutable();
        // IsHuman keeps its default of true; Name and Version come from the constant provider.
        var jsonPayload = new SessionRequest()
        {
            Name = _constantProvider.UserAgent,
            Version = _constantProvider.Version
        };

        var payload = new IPayload.Json(JsonSerializer.Serialize(jsonPayload));
        // Unlike UpdateAccessToken, this URL is built with Uri resolution, so the base path is
        // kept only when baseUrl ends with a slash.
        var uri = new Uri(new Uri(baseUrl), CREATE_SESSION_ENDPOINT);
        var request = new Request(uri.AbsoluteUri, Request.HttpMethod.Post, headers, payload);

        return _httpClient.PerformRequest(request)
            .Select(response_ =>
            {
                if (response_ is not Response response)
                {
                    throw new Exception("Unexpected response type");
                }

                using var stream = response.GetContent();
                var json = JsonSerializer.Deserialize<SessionResponse>(stream, _caseInsensitiveOptions) 
                    ?? throw new Exception("failed to deserialize the response");

                // The reply's version must parse as System.Version, for example "1.2.3"; anything
                // else fails the sequence.
                if (!Version.TryParse(json.Version, out var version))
                {
                    throw new Exception("Failed to parse version");
                }

                // AddpTimeout is doubled and read as milliseconds, so 30000 gives a 60-second
                // TimeSpan.
                return new SessionInfo(
                    json.Pass,
                    json.SessionKey,
                    version,
                    TimeSpan.FromMilliseconds(json.AddpTimeout * 2)
                );
            })
            .Do(
                sessionInfo => _log.Debug("CreateMyphoneSession - success"),
                ex => _log.Debug(ex, "CreateMyphoneSession - failed")
            )
            .Catch<SessionInfo, Exception>(RethrowMappedException);
    }

    private const string WEBCLIENT_SIGNIN_OPTIONS = "/SignIn/options";

    /// <summary>
    /// Called from Catch after Do has logged the original error. 401 becomes
    /// WrongCredentialsException, 403 becomes BlacklistedException, and any other exception, HTTP
    /// or not, is rethrown; whatever is thrown becomes the sequence's error.
    /// </summary>
    private static IObservable<T> RethrowMappedException<T>(Exception ex)
    {
        if (ex is HttpException httpEx)
        {
            switch (httpEx.Code)
            {
                case 401:
                    throw new WrongCredentialsException();
                case 403:
                    throw new BlacklistedException();
            }
        }

        throw ex;
    }
}

/// <summary>
/// Both flags must be present in the reply, and their keys must match the names exactly as written.
/// </summary>
class OptionsResponse
{
    [JsonRequired]
    [JsonPropertyName("IsMicrosotSignInAllowed")]
    public bool IsMicrosotSignInAllowed { get; set; }

    [JsonRequired]
    [JsonPropertyName("IsGoogleSignInAllowed")]
    public bool IsGoogleSignInAllowed { get; set; }
}

/// <summary>
/// Token and Status must be present as keys, though Token may be null; TwoFactorAuth is optional.
/// </summary>
class WebclientLoginResponse
{
    [JsonRequired]
    [JsonPropertyName("Token")]
    public UpdateAccessTokenResponse? Token { get; set; }

    [JsonPropertyName("TwoFactorAuth")]
    public TwoFactorAuthResponse? TwoFactorAuth { get; set; }

    [JsonRequired]
    [JsonPropertyName("Status")]
    public string Status { get; set; } = string.Empty;
}

/// <summary>
/// TokenType is bound from the ManualEntryKey key.
/// </summary>
class TwoFactorAuthResponse
{
    [JsonRequired]
    [JsonPropertyName("ManualEntryKey")]
    public string TokenType { get; set; } = string.Empty;

    [JsonRequired]
    [JsonPropertyName("ProvisionUrl")]
    public string ProvisionUrl { get; set; } = string.Empty;
}

/// <summary>
/// Shared by the refresh reply and the Token object of the login reply; only token_type and
/// access_token are required.
/// </summary>
class UpdateAccessTokenResponse
{
    [JsonPropertyName("expires_in")]
    public int ExpiresIn { get; set; }

    [JsonRequired]
    [JsonPropertyName("token_type")]
    public string TokenType { get; set; } = string.Empty;

    [JsonRequired]
    [JsonPropertyName("access_token")]
    public string AccessToken { get; set; } = string.Empty;

    [JsonPropertyName("refresh_token")]
    public string RefreshToken { get; set; } = string.Empty;
}

/// <summary>
/// Serialized with the lowercase keys name, version and isHuman.
/// </summary>
class SessionRequest
{
    [JsonPropertyName("name")]
    public string Name { get; set; } = string.Empty;

    [JsonPropertyName("version")]
    public string Version { get; set; } = string.Empty;

    [JsonPropertyName("isHuman")]
    public bool IsHuman { get; set; } = true;
}

/// <summary>
/// No attributes, so keys bind by property name; TokenService reads it case-insensitively.
/// </summary>
class SessionResponse
{
    public int AddpTimeout { get; set; }

    public int LicenseType { get; set; }

    public int Welcome { get; set; }

    public string SessionKey { get; set; } = string.Empty;

    public string Pass { get; set; } = string.Empty;

    public string LicenseProduct { get; set; } = string.Empty;

    public string LicenseExpiredAt { get; set; } = string.Empty;

    public string Version { get; set; } = string.Empty;
}
