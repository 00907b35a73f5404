/*
 * Opens a session from ConnectionParameters and yields AuthData.
 */
namespace _talraNo.Data.Network.MyPhone;

using System;

public interface IMyPhoneAuthenticator
{
    IObservable<AuthData> OpenSession(ConnectionParameters parameters);
}
