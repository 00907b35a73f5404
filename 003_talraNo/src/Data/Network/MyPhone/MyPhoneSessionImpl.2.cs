/*
 * Opens one push channel for a profile's session and turns its events into shared reactive streams
 * of messages and connection status. The constructor connects the channel immediately and sends a
 * my-info request when the channel starts. It also fetches system parameters once the session
 * first connects. Whenever the chat flag in those parameters changes, it fetches the available
 * providers. All these messages are merged into the stream that feeds the session state. Requests
 * go over HTTP through the client and fail when the server acknowledgement reports no success.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone.State;
using _talraNo.Data.Util;
using MyPhone;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using Serilog;

namespace _talraNo.Data.Network.MyPhone;

public sealed class MyPhoneSessionImpl : IDisposable, IMyPhoneSession
{
    private readonly ILogger _log;
    private readonly IMyPhoneHttpClient _client;
    /// <summary>
    /// Owns both connected streams, so disposing it closes the channel and stops status replay.
    /// </summary>
    private readonly CompositeDisposable _subscriptions = new();
    private static int _instanceId = 0;

    public MyPhoneSessionImpl(
        string profileGuid,
        AuthData authData,
        IMyPhoneHttpClient client,
        ILoggerFactory loggerFactory,
        ISchedulerProvider schedulerProvider,
        IFwProfileParser fwProfileParser,
        IAsserts asserts
    )
    {
        _instanceId++;
        _log = loggerFactory.Get<MyPhoneSessionImpl>();
        _log.Debug("[{SessionId}] Created for profile {ProfileGuid}", _instanceId, profileGuid);
        AuthData = authData;
        _client = client;
        ProfileGuid = profileGuid;
        Capabilities = new MyPhoneCapabilities(authData.Version);

        var connectionStream = client.CreateChannel(
                authData.UrlSet.ChannelUrl,
                authData.SessionId,
                authData.Pass,
                authData.StreamReadTimeout)
            .ConcatMap(ev =>
            {
                if (ev is IChannelEvent.Start)
                {
                    // Replies are filtered out, but a request error still fails the whole channel
                    // stream.
                    return RequestUnsafe(new RequestMyInfo().ToGm()).Where(_ => false);
                }

                if (ev is IChannelEvent.Message message)
                {
                    return Observable.Return(message.gm);
                }

                // An unrecognised event ends the channel stream with an error.
                throw new InvalidDataException("Unknown event type");
            })
            .Publish();
        // Connecting here opens the channel once, and every subscriber shares that one connection.
        connectionStream.Connect().DisposeWith(_subscriptions);

        // A channel failure is logged and ends the stream normally, so downstream subscribers see
        // a completion rather than an error.
        ChannelStream = connectionStream.OnErrorComplete(error => _log.Error(error, "ChannelStream failed"));
        // Status starts as Connecting and becomes Connected on the first channel message, since
        // the start event emits nothing. It becomes Disconnected if the channel fails. Replay(1)
        // hands the latest status to late subscribers.
        var statusStream = connectionStream.Select(_ => SessionStatus.Connected)
            .DistinctUntilChanged()
            .StartWith(SessionStatus.Connecting)
            .OnErrorReturnItem(SessionStatus.Disconnected)
            .Do(status => _log.Debug("[{SessionId}] Status {SessionStatus}", _instanceId, status))
            .ObserveOn(schedulerProvider.Main)
            .Replay(1);
        statusStream.Connect().DisposeWith(_subscriptions);
        StatusStream = statusStream;

        var retrieveSystemParams = statusStream
            .Where(status => status == SessionStatus.Connected)
            .Take(1)
            .SwitchMap(_ => {
                return PerformRequest(new RequestGetSystemParameters().ToGm()).RetryWithBackOff((Exception err, int i) =>
                {
                    // Delay grows with the attempt count but is capped at five seconds, so a count
                    // of 2 waits 2 s and a count of 9 waits 5 s.
                    var seconds = int.Min(i, 5);
                    _log.Error(err, "Failed to get system parameters, try again in {NextAttemptDelay} seconds", seconds);
                    return TimeSpan.FromSeconds(seconds);
                }, schedulerProvider.Main);
            });
        var unsolicitedStream = ChannelStream.Merge(retrieveSystemParams);

        var retrieveAvProviders = unsolicitedStream
            .Where(gm => gm.SystemParameters != null)
            .Select(gm => gm.SystemParameters.ChatIsEnabled)
            .DistinctUntilChanged()
            .SwitchMap(isChatEnabled =>
            {
                // SwitchMap cancels a pending providers request when the flag changes again.
                // Turning chat off yields nothing.
                if (isChatEnabled)
                {
                    // Provider failures are logged and swallowed so they don't end the message
                    // stream.
                    return PerformRequest(new RequestAvailableProviders().ToGm()).OnErrorComplete(err =>
                    {
                        _log.Error(err, "Failed to get available providers");
                    });
                }

                return Observable.Empty<GenericMessage>();
            });

        // Replay(1).RefCount shares one subscription while State listens and gives new subscribers
        // the last message.
        var allMessageStream = unsolicitedStream
            .Merge(retrieveAvProviders)
            .Replay(1)
            .RefCount();

        State = new MyPhoneSessionState(loggerFactory, allMessageStream, schedulerProvider, fwProfileParser, asserts);
    }


    public AuthData AuthData { get; }
    public string ProfileGuid { get; }

    public Uri ServerUri => new(AuthData.UrlSet.MyPhoneUrl);

    public MyPhoneCapabilities Capabilities { get; }

    public IObservable<SessionStatus> StatusStream { get; }

    public MyPhoneSessionState State { get; }

    public IObservable<GenericMessage> ChannelStream { get; }

    public IObservable<GenericMessage> PerformRequest(GenericMessage gm)
    {
        // Reads the current replayed status once, so the call fails rather than waiting for a
        // connection. The exception reaches the subscriber as an error.
        return StatusStream.Take(1).SwitchMap(
            status =>
            {
                if (status != SessionStatus.Connected)
                {
                    throw new NotConnectedException("Session is not ready");
                }

                return RequestUnsafe(gm);
            });
    }

    public IObservable<DownloadProgress> UploadFile(string relativeUrl,
        string filePath)
    {
        return _client.Upload(CreateAbsoluteUrl(relativeUrl), filePath,
            AuthData.SessionId);
    }

    private IObservable<GenericMessage> RequestUnsafe(GenericMessage gm)
    {
        return _client
            .Request(AuthData.UrlSet.MyPhoneUrl, AuthData.SessionId, gm)
            .Do(a =>
            {
                var ack = a.Acknowledge;
                // A missing acknowledgement passes through, and only an explicit failure becomes a
                // ServerException.
                if (ack is { Success: false })
                {
                    throw new ServerException(ack.ErrorType, ack.ErrorCode, ack.Message);
                }
            });
    }


    public string CreateAbsoluteUrl(string relativeUrl)
    {
        if (relativeUrl.StartsWith("https://") || relativeUrl.StartsWith("http://"))
            return relativeUrl;
        var uri = new Uri(AuthData.UrlSet.MyPhoneUrl.ToUri(UriKind.RelativeOrAbsolute) ?? throw new Exception("Failed to create myphone uri"), relativeUrl);
        return uri.ToString();
    }

    public Uri CreateAbsoluteUri(Uri relativeUri)
    {
        if (relativeUri.IsAbsoluteUri)
            return relativeUri;
        Uri.TryCreate(ServerUri, relativeUri, out var absoluteUri);
        return absoluteUri!;
    }

    public void Dispose()
    {
        // The guard makes repeat calls do nothing. State is disposed before the channel
        // subscriptions.
        if (!_subscriptions.IsDisposed)
        {
            State.Dispose();
            _subscriptions.Dispose();
            _log.Debug("[{SessionId}] Disposed", _instanceId);
        }
    }
}
