/*
 * Token and session steps against a server Uri: credential login, access token from a
 * RefreshToken, and session creation, plus load, save and fetch of access tokens per profile guid.
 */
namespace _talraNo.Data.Network.MyPhone.Authentication;

using System;
using System.Reactive;

public interface ITokenService
{
    IObservable<WebClientAuthorization> WebClientLogin(Uri baseUrl, string username, string password, string securityCode = "");
    IObservable<AccessToken> UpdateAccessToken(Uri baseUrl, RefreshToken refreshToken);
    /// <summary>
    /// Needs an AccessToken, which the fetch, load or update members return.
    /// </summary>
    IObservable<SessionInfo> CreateMyPhoneSession(Uri baseUrl, AccessToken accessToken);
    IObservable<LoginOptions> GetLoginOptions(Uri baseUrl);
    IObservable<AccessToken> LoadOrFetchAndSaveAccessToken(string guid, Uri serverUri);
    IObservable<AccessToken> FetchAndSaveAccessToken(string guid, Uri baseUrl);
    IObservable<Unit> SaveAccessToken(string profileGuid, AccessToken accessToken);
    IObservable<AccessToken> LoadAccessToken(string profileGuid);
}
