/*
 * Declares opening web client destinations, either on a given host asynchronously or through Run
 * without a host.
 */
using System.Threading.Tasks;
using _talraNo.Data.Util;
using _talraNo.Data.Chats.Chats;
using _talraNo.Data.Contacts;

namespace _talraNo.Data.Shell;

public interface IWebclientLinkRunner
{
    public enum Destination
    {
        ChatList, // this is the only possible right now
        Conferences,
        FwSettings,
        Login,
        ForgotPassword
    }

    void Run(Destination destionation);

    Task RunAsync(Uri host, Destination destination);
}
