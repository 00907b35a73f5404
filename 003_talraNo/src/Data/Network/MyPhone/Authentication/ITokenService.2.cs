using System;
using System.Reactive;

namespace _talraNo.Data.Network.MyPhone.Authentication
{
    /// <summary>
    /// Logs in, keeps access tokens current and opens MyPhone sessions for a profile.
    /// </summary>
    public interface ITokenService
    {
        /// <summary>
        /// Authenticates in BRIVOLIA Web Client providing username and password.
        /// On successful completion the stream emits authorization with a cookie field which should be used for further BRIVOLIA Web Client calls.
        /// </summary>
        /// <param name="baseUrl">The base URL some.service.com</param>
        /// <param name="username">The username for login</param>
        /// <param name="password">The password for login</param>
        /// <returns> An observable sequence of <see cref="WebClientAuthorization"/> url and cookie needed to send first token to the MyPhone service.</returns>
        IObservable<WebClientAuthorization> WebClientLogin(Uri baseUrl, string username, string password, string securityCode = "");

        /// <summary>
        /// Updates the access token by the refresh token.
        /// </summary>
        /// <param name="baseUrl">The base URL some.service.com</param>
        /// <param name="refreshToken">The refresh token</param>
        /// <returns> An observable sequence of <see cref="AccessToken"/> tokens updated with the refresh token.</returns>
        IObservable<AccessToken> UpdateAccessToken(Uri baseUrl, RefreshToken refreshToken);

        /// <summary>
        /// Creates the session in MyPhone service.
        /// </summary>
        /// <param name="baseUrl">The base URL some.service.com</param>
        /// <param name="accessToken">The access token</param>
        /// <returns> An observable sequence of <see cref="SessionInfo"/> information that needed to establish further connections.</returns>
        IObservable<SessionInfo> CreateMyPhoneSession(Uri baseUrl, AccessToken accessToken);

        /// <summary>
        /// Get login options for some service instance by tenant name.
        /// </summary>
        /// <param name="baseUrl">The base URL some.service.com</param>
        /// <returns> An observable sequence of <see cref="LoginOptions"/> available login options.</returns>
        IObservable<LoginOptions> GetLoginOptions(Uri baseUrl);

        /// <summary>
        /// Loads a saved token for the profile, or fetches and saves one when none is available.
        /// </summary>
        IObservable<AccessToken> LoadOrFetchAndSaveAccessToken(string guid, Uri serverUri);

        /// <summary>
        /// Always fetches a new token and stores it under the profile.
        /// </summary>
        IObservable<AccessToken> FetchAndSaveAccessToken(string guid, Uri baseUrl);

        /// <summary>
        /// Stores the token for the given profile.
        /// </summary>
        IObservable<Unit> SaveAccessToken(string profileGuid, AccessToken accessToken);

        /// <summary>
        /// Reads the stored token for the profile.
        /// </summary>
        IObservable<AccessToken> LoadAccessToken(string profileGuid);
    }
}
