using System;
using System.Collections.Immutable;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reactive;
using System.Reactive.Linq;
using System.Security.Authentication;
using System.Text.Json;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using Serilog;

namespace _talraNo.Data.Network.MyPhone.Authentication {
    public sealed class OptionsResponse {
        /// <summary>
        /// The wire name is spelled "IsMicrosotSignInAllowed" on purpose to match the server's
        /// JSON, so correcting it here would make this required field fail to deserialize.
        /// </summary>
        [System.Text.Json.Serialization.JsonRequired]
        [System.Text.Json.Serialization.JsonPropertyName("IsMicrosotSignInAllowed")]
        public bool IsMicrosoftSignInAllowed { get; set; }

        [System.Text.Json.Serialization.JsonRequired]
        [System.Text.Json.Serialization.JsonPropertyName("IsGoogleSignInAllowed")]
        public bool IsGoogleSignInAllowed { get; set; }
    }

    public sealed class WebClientLoginResponse {
        [System.Text.Json.Serialization.JsonRequired]
        [System.Text.Json.Serialization.JsonPropertyName("Status")]
        public string Status { get; set; } = string.Empty;

        [System.Text.Json.Serialization.JsonRequired]
        [System.Text.Json.Serialization.JsonPropertyName("Token")]
        public UpdateAccessTokenResponse Token { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("TwoFactorAuth")]
        public TwoFactorAuthResponse TwoFactorAuth { get; set; }
    }

    /// <summary>
    /// Two-factor setup details returned with a login reply; only whether this object is present is
    /// used further on.
    /// </summary>
    public sealed class TwoFactorAuthResponse {
        [System.Text.Json.Serialization.JsonRequired]
        [System.Text.Json.Serialization.JsonPropertyName("ManualEntryKey")]
        public string TokenType { get; set; } = string.Empty;

        [System.Text.Json.Serialization.JsonRequired]
        [System.Text.Json.Serialization.JsonPropertyName("ProvisionUrl")]
        public string ProvisionUrl { get; set; } = string.Empty;
    }

    /// <summary>
    /// Reply of the token endpoint; only the access token and its type are read, while expiry and
    /// refresh token are ignored.
    /// </summary>
    public sealed class UpdateAccessTokenResponse {
        [System.Text.Json.Serialization.JsonRequired]
        [System.Text.Json.Serialization.JsonPropertyName("token_type")]
        public string TokenType { get; set; } = string.Empty;

        [System.Text.Json.Serialization.JsonRequired]
        [System.Text.Json.Serialization.JsonPropertyName("access_token")]
        public string AccessToken { get; set; } = string.Empty;

        [System.Text.Json.Serialization.JsonPropertyName("expires_in")]
        public int ExpiresIn { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("refresh_token")]
        public string RefreshToken { get; set; } = string.Empty;
    }

    public sealed class WebClientLoginPayload {
        [System.Text.Json.Serialization.JsonPropertyName("username")]
        public string Username { get; set; } = string.Empty;

        [System.Text.Json.Serialization.JsonPropertyName("password")]
        public string Password { get; set; } = string.Empty;

        [System.Text.Json.Serialization.JsonPropertyName("securityCode")]
        public string SecurityCode { get; set; } = string.Empty;
    }

    public sealed class SessionRequest {
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name { get; set; } = string.Empty;

        [System.Text.Json.Serialization.JsonPropertyName("version")]
        public string Version { get; set; } = string.Empty;

        [System.Text.Json.Serialization.JsonPropertyName("isHuman")]
        public bool IsHuman { get; set; } = true;
    }

    public sealed class SessionResponse {
        public int ADDPTimeout { get; set; }
        public string SessionKey { get; set; } = string.Empty;
        public string Pass { get; set; } = string.Empty;
        public int LicenseType { get; set; }
        public string LicenseProduct { get; set; } = string.Empty;
        public string LicenseExpiredAt { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public int Welcome { get; set; }
    }

    internal sealed class TokenService : ITokenService {
        private readonly IHttpClient _httpClient;
        private readonly IConstantProvider _constantProvider;
        private readonly ILogger _log;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IProfileSettingsService _profileSettingsService;
        private readonly IProfileRegistry _profileRegistry;

        /// <summary>
        /// Compared without regard to case against the login reply's Status to tell that a second
        /// factor is still needed.
        /// </summary>
        private const string REQUIRE_2_FA = "Required2FA";
        private const string REFRESH_ENDPOINT = "connect/token";
        private const string GET_ACCESS_TOKEN_ENDPOINT = "webclient/api/Login/GetAccessToken";
        private const string CREATE_SESSION_ENDPOINT = "webclient/api/MyPhone/session";
        /// <summary>
        /// The leading slash makes this path relative to the host root, dropping any path that
        /// baseUrl carries.
        /// </summary>
        private const string WEBCLIENT_SIGNIN_OPTIONS = "/SignIn/options";

        public TokenService(IHttpClient httpClient, IConstantProvider constantProvider, ILoggerFactory loggerFactory,
            ISchedulerProvider schedulerProvider, IProfileSettingsService profileSettingsService,
            IProfileRegistry profileRegistry) {
            _httpClient = httpClient;
            _constantProvider = constantProvider;
            _schedulerProvider = schedulerProvider;
            _profileSettingsService = profileSettingsService;
            _profileRegistry = profileRegistry;
            _log = loggerFactory.Get<TokenService>();
        }

        public IObservable<LoginOptions> GetLoginOptions(Uri baseUrl) {
            // Reads which third-party sign-in buttons the server allows; both fields are required,
            // so a reply missing either one fails the stream.
            Request optionsRequest = new(new Uri(baseUrl, WEBCLIENT_SIGNIN_OPTIONS), Request.HttpMethod.Get,
                Request.NoHeaders);
            return _httpClient.PerformRequest(optionsRequest, _schedulerProvider.Main)
                .Select(response_ => {
                    if (response_ is not Response response) throw new Exception("Unexpected response type");
                    // Deserialize JSON response
                    var deserialized = JsonSerializer.Deserialize(response.GetContent(), AuthenticationJsonContext.Default.OptionsResponse)
                                       ?? throw new Exception("failed to deserialize the response");

                    return new LoginOptions(deserialized.IsGoogleSignInAllowed,
                        deserialized.IsMicrosoftSignInAllowed);
                });
        }

        /// <summary>
        /// An empty securityCode is sent for the first step; a second call carries the code once
        /// the reply has asked for two-factor.
        /// </summary>
        public IObservable<WebClientAuthorization> WebClientLogin(Uri baseUrl, string username, string password,
            string securityCode = "") {
            IPayload.JsonData payload = new(JsonSerializer.Serialize(
                new WebClientLoginPayload {
                    Password = password,
                    Username = username,
                    SecurityCode = securityCode
                },
                AuthenticationJsonContext.Default.WebClientLoginPayload
            ));
            // GET_ACCESS_TOKEN_ENDPOINT has no leading slash, so it is appended to baseUrl's last
            // path segment; baseUrl should end with "/" if it has a path.
            if (!Uri.TryCreate(baseUrl, GET_ACCESS_TOKEN_ENDPOINT, out Uri accessTokenUri))
                return RxExtensions.Error<WebClientAuthorization>(new Exception("Url is incorrect"));

            Request request = new(accessTokenUri, Request.HttpMethod.Post,
                Request.NoHeaders, payload);

            return _httpClient.PerformRequest(request, _schedulerProvider.Main)
                .Select(response_ => {
                    if (response_ is not Response response) throw new Exception("Unexpected response type");

                    using var responseStream = response.GetContent();
                    // Deserialize JSON response
                    var deserialized =
                        JsonSerializer.Deserialize(responseStream, AuthenticationJsonContext.Default.WebClientLoginResponse)
                        ?? throw new Exception("failed to deserialize the response");

                    // Token is marked required, but an explicit JSON null still passes, so a
                    // two-factor reply can yield a null access token.
                    AccessToken accessToken = deserialized.Token != null ? new( deserialized.Token.AccessToken, deserialized.Token.TokenType ) : null;
                    // The second flag reports that a code is needed; the third reports that the
                    // server also sent two-factor setup details.
                    return new WebClientAuthorization(accessToken,
                        deserialized.Status.Equals(REQUIRE_2_FA, StringComparison.OrdinalIgnoreCase),
                        deserialized.TwoFactorAuth != null);
                }).Do(_ => _log.Debug("UpdateAccessToken - success"),
                    e => _log.Error(e, "UpdateAccessToken - failed"))
                .Catch<WebClientAuthorization, Exception>(RethrowMappedException<WebClientAuthorization>);
        }

        public IObservable<AccessToken> UpdateAccessToken(Uri baseUrl, RefreshToken refreshToken) {
            // Fails before any request is made, so an empty refresh token never reaches the
            // server.
            if (refreshToken.IsEmpty())
                return RxExtensions.Error<AccessToken>(new InvalidCredentialException("refresh token must not be empty"));
            // Standard OAuth refresh-token grant sent as form data, with a fixed client id and
            // scope.
            IPayload.FormData payload = new([
                ("grant_type", "refresh_token"),
                ("client_id", "WindowsApp"),
                ("scope", "mobile"),
                ("refresh_token", refreshToken.Value)
            ]);
            Request request = new(new Uri(baseUrl, REFRESH_ENDPOINT), Request.HttpMethod.Post,
                Request.NoHeaders, payload);

            return _httpClient.PerformRequest(request, _schedulerProvider.Main)
                .Select(response_ => {
                    if (response_ is not Response response) throw new Exception("Unexpected response type");

                    using var responseStream = response.GetContent();
                    // Deserialize JSON response
                    var deserialized =
                        JsonSerializer.Deserialize(responseStream, AuthenticationJsonContext.Default.UpdateAccessTokenResponse)
                        ?? throw new Exception("failed to deserialize the response");
                    return new AccessToken(deserialized.AccessToken, deserialized.TokenType);
                })
                .Do(_ => _log.Debug("UpdateAccessToken - success"),
                    e => _log.Error(e, "UpdateAccessToken - failed"))
                .Catch<AccessToken, Exception>(RethrowMappedException<AccessToken>);
        }

        /// <summary>
        /// Emits null instead of failing when nothing is stored or the stored text is not a valid
        /// token, so callers must check for null.
        /// </summary>
        public IObservable<AccessToken> LoadAccessToken(string profileGuid) {
            return _profileSettingsService.SecureLoad(profileGuid, ProfileSettingsRegistry.AccessToken)
                .Take(1).Select(accessTokenText => {
                    if (accessTokenText.IsEmpty()) return null;
                    try {
                        return JsonSerializer.Deserialize(accessTokenText, AuthenticationJsonContext.Default.AccessToken);
                    } catch (Exception ex) {
                        _log.Error(ex, "Access token loading failure");
                        return null;
                    }
                });
        }

        public IObservable<AccessToken> LoadOrFetchAndSaveAccessToken(string guid, IMyPhoneSession myPhoneSession) {
            // Only scheme, host and port are kept, so the endpoint paths resolve against the
            // server root.
            Uri myPhoneSessionBaseUri = new(myPhoneSession.ServerUri.GetLeftPart(UriPartial.Authority));

            return LoadOrFetchAndSaveAccessToken(guid, myPhoneSessionBaseUri);
        }

        public IObservable<AccessToken> LoadOrFetchAndSaveAccessToken(string guid, Uri baseUrl) {

            return _profileSettingsService.SecureLoad(guid, ProfileSettingsRegistry.AccessToken)
                .Take(1)
                .SwitchMap(accessTokenText => {
                    // Empty storage falls back to a network refresh that also saves; a stored but
                    // corrupt token throws here and does not trigger a refresh.
                    if (accessTokenText.IsEmpty()) return FetchAndSaveAccessToken(guid, baseUrl);
                    return Observable.Return(JsonSerializer.Deserialize(accessTokenText, AuthenticationJsonContext.Default.AccessToken)
                                             ?? throw new ArgumentException("Token format is not valid"));
                });

        }

        public IObservable<AccessToken> FetchAndSaveAccessToken(string guid, Uri baseUrl) {
            return _profileRegistry.GetSavedRefreshToken(guid).SwitchMap(refreshToken => {
                    // A missing saved refresh token fails the stream before any request is made.
                    if (string.IsNullOrEmpty(refreshToken)) throw new ArgumentException("Refresh token is empty");
                    return UpdateAccessToken(baseUrl, new RefreshToken(refreshToken))
                        .SwitchMap(accessToken => SaveAccessToken(guid, accessToken).Select(_ => accessToken))
                        .Do(_ => _log.Debug("Access token updated"),
                            err => _log.Error(err, "Failed to FetchAndSaveAccessToken"));
                });
        }

        public IObservable<Unit> SaveAccessToken(string profileGuid, AccessToken accessToken) {
            // Defer postpones serializing until subscription, so serialization errors surface as
            // stream errors and not at call time.
            return Observable.Defer(() => {
                string tokenJson = JsonSerializer.Serialize(accessToken, AuthenticationJsonContext.Default.AccessToken)
                                   ?? throw new Exception("Failed to deserialize access token");
                return _profileSettingsService.SecureSave(profileGuid, ProfileSettingsRegistry.AccessToken, tokenJson);
            });
        }

        public IObservable<SessionInfo> CreateMyPhoneSession(Uri baseUrl, AccessToken accessToken) {
            ImmutableDictionary<string, string> headers = accessToken.GetAuthHeader();
            IPayload.JsonData payload = new(JsonSerializer.Serialize(new SessionRequest {
                    Name = _constantProvider.UserAgent,
                    Version = _constantProvider.Version
                },
                AuthenticationJsonContext.Default.SessionRequest));
            // Sent with the access token's auth header; a 401 here maps to
            // WrongCredentialsException like the login calls.
            Request request = new(new Uri(baseUrl, CREATE_SESSION_ENDPOINT),
                Request.HttpMethod.Post, headers, payload);
            return _httpClient.PerformRequest(request, _schedulerProvider.Main)
                .Select(response_ => {
                    if (response_ is not Response response) throw new Exception("Unexpected response type");

                    using var responseStream = response.GetContent();
                    var deserialized = JsonSerializer.Deserialize(responseStream, SessionResponseJsonContext.Default.SessionResponse)
                        ?? throw new Exception("failed to deserialize the response");
                    if (!Version.TryParse(deserialized.Version, out var version))
                        throw new Exception("Failed to parse version");
                    // The session timeout is twice the server's ADDPTimeout, read as milliseconds;
                    // e.g. 30000 gives 60 seconds.
                    return new SessionInfo(deserialized.Pass, deserialized.SessionKey, version,
                        TimeSpan.FromMilliseconds(deserialized.ADDPTimeout * 2));
                })
                .Do(sessionInfo => _log.Debug("CreateMyPhoneSession - success"),
                    ex => _log.Debug(ex, "CreateMyPhoneSession - failed"))
                .Catch<SessionInfo, Exception>(RethrowMappedException<SessionInfo>);
        }

        private static IObservable<T> RethrowMappedException<T>(Exception ex) {
            switch (ex) {
                case HttpException {Code: 401}:
                    throw new WrongCredentialsException();
                case HttpException {Code: 403}:
                    throw new BlacklistedException();
                default:
                    throw ex;
            }
        }
    }
}
