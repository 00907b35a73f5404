/*
 * Opening a session turns connection parameters into an observable AuthData that carries the
 * session id, pass, server URLs, server version and stream read timeout.
 */
using Destructurama.Attributed;
using MyPhone.Notifications;
using System;

namespace _talraNo.Data.Network.MyPhone;

public interface IMyPhoneAuthenticator
{
    IObservable<AuthData> OpenSession(ConnectionParameters parameters);
}

public record AuthData(
    [property: LogMasked] string SessionId,
    [property: LogMasked] string Pass,
    UrlSet UrlSet,
    System.Version Version,
    TimeSpan StreamReadTimeout);
