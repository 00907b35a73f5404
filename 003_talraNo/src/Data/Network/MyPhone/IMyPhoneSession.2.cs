/*
 * Declares one disposable server session per profile. It exposes server URI, auth data, state,
 * capabilities and status and channel streams, sends GenericMessage requests and uploads files by
 * relative URL, which the Create methods turn absolute.
 */
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone.State;
using MyPhone.Notifications;
using Serilog.Core;

namespace _talraNo.Data.Network.MyPhone;

public interface IMyPhoneSession : IDisposable
{
    Uri ServerUri { get; }
    string ProfileGuid { get; }

    IObservable<GenericMessage> PerformRequest(GenericMessage gm);
    IObservable<DownloadProgress> UploadFile(string relativeUrl, string filePath);
    IObservable<GenericMessage> ChannelStream { get; }
    AuthData AuthData { get; }
    MyPhoneSessionState State { get; }
    MyPhoneCapabilities Capabilities { get; }
    IObservable<SessionStatus> StatusStream { get; }
    string CreateAbsoluteUrl(string relativeUrl);
    Uri CreateAbsoluteUri(Uri relativeUri);
}

public enum SessionStatus
{
    Connecting,
    Connected,
    Disconnected
}
