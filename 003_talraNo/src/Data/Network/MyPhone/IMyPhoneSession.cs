/*
 * One disposable server session. PerformRequest maps a GenericMessage to an observable
 * GenericMessage, and the session also offers a channel stream, file upload with progress, a
 * status stream, and URI building.
 */
namespace _talraNo.Data.Network.MyPhone;

using System;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone.State;
using global::MyPhone.Notifications;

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

    /// <summary>
    /// RelativeEndpointType chooses between the MyPhone and FQDN base; the Uri overload takes no
    /// such choice.
    /// </summary>
    Uri CreateAbsoluteUri(string relativeUrl, RelativeEndpointType relativeTo);
    Uri GetCurrentDomain();
    Uri CreateAbsoluteUri(Uri relativeUri);
}
