/*
 * Declares authentication calls against a server: web client login by username, password and
 * optional security code, access-token refresh, session creation from an access token, and
 * login-option lookup.
 */
using System.Diagnostics.CodeAnalysis;

namespace _talraNo.Data.Network.MyPhone.Authentification;

public interface ITokenService
{
    IObservable<WebclientAuthorization> WebclientLogin(Uri baseUrl, string username, string password, string securityCode = "");
    IObservable<AccessToken> UpdateAccessToken(string baseUrl, string refreshToken);
    IObservable<SessionInfo> CreateMyphoneSession(string baseUrl, AccessToken accessToken);
    IObservable<LoginOptions> GetLoginOptions(Uri baseUrl);
}
