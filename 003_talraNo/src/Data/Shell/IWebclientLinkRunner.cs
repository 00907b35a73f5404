/*
 * Runs a web client Destination synchronously, or asynchronously against an explicit host;
 * Destination members are numbered from 0.
 */
namespace _talraNo.Data.Shell;

public interface IWebclientLinkRunner
{
    void Run(Destination destionation);

    Task RunAsync(Uri host, Destination destination);

    public enum Destination
    {
        Conferences = 0,
        Login,
        ForgotPassword,
        ExceptionRules,
        BlfEditor,
        ConferenceNew
    }
}
