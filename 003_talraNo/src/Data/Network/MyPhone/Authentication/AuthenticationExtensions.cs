using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Util;
using System;
using System.Text.Json;

namespace _talraNo.Data.Network.MyPhone.Authentication
{
    public static class AuthenticationExtensions
    {
        private static byte[] Base64UrlDecode(string arg)
        {
            string s = arg;
            s = s.Replace('-', '+');
            s = s.Replace('_', '/');
            // Restores the padding base64url drops: a 22 character part gets "==" to reach 24. A
            // remainder of 1 can never be valid.
            switch (s.Length % 4)
            {
                case 0: break;
                case 2:
                    s += "==";
                    goto case 0;
                case 3:
                    s += "=";
                    goto case 0;
                default:
                    throw new Exception("Illegal base64url string!");
            }

            return Convert.FromBase64String(s);
        }

        /// <summary>
        /// Returns null for anything but three dot-separated parts or when decoding or JSON parsing
        /// fails; callers must handle null.
        /// </summary>
        private static JwtPayload ParseJwtToken(this String jwtToken)
        {
            try
            {
                var tokenContents = jwtToken.Split('.');
                if (tokenContents.Length != 3)
                {
                    return null;
                }

                // Only the middle part, the payload, is decoded; the signature is not checked
                // here.
                return JsonSerializer.Deserialize<JwtPayload>(Base64UrlDecode(tokenContents[1]), JwtJsonContext.Default.JwtPayload);
            }
            catch
            {
                return null;
            }
        }

        public static JwtPayload GetJwtPayload(this AccessToken accessToken)
        {
            return ParseJwtToken(accessToken.Token);
        }

        public static IObservable<T> OnErrorFetchNewTokenAndTryAgain<T>(this IObservable<T> source, bool isTokenRequest, string profileGuid, Uri baseUrl, ITokenService tokenService)
        {
            // The retry is only attached when isTokenRequest is true; otherwise errors pass
            // through unchanged.
            if (!isTokenRequest)
            {
                return source;
            }

            // The counter is shared by every resubscription of the returned observable, so at most
            // one refresh happens in total.
            var failedAuthCounter = 0;

            // When the fetched token is emitted, RetryWhen resubscribes to the source once.
            return source.RetryWhen(errorStream =>
                errorStream.SwitchMap<Exception, AccessToken>((exception) =>
                {
                    if (exception is HttpException { Code: 401 } && failedAuthCounter < 1) // Max 1 retries to avoid infinite loop
                    {
                        ++failedAuthCounter;

                        return tokenService.FetchAndSaveAccessToken(profileGuid, baseUrl);
                    }

                    // Any other error, or a second 401, ends the sequence with that error.
                    throw exception;
                }));
        }
    }
}
