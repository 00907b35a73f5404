/*
 * Declares opening a session from connection parameters into AuthData and setting a minimum server
 * Version.
 */
namespace _talraNo.Data.Network.MyPhone;

public interface IMyPhoneAuthenticator
{
    IObservable<AuthData> OpenSession(ConnectionParameters parameters);
    void SetMinimumServerVersion(Version minVersion);
}
