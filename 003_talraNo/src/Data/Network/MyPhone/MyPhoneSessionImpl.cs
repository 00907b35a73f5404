/*
 * Keeps one server session alive over a channel connection and feeds its events into
 * MyPhoneSessionState. The HTTP client's channel is published once. Its Start event triggers a
 * my-info request, and its messages become ChannelStream. A replayed status stream is derived from
 * those messages. The first Connected status starts the startup requests: system parameters, then
 * chat providers when chat is enabled, retried with backoff. Channel messages merged with the
 * startup responses go to the state object. PerformRequest checks the latest status before
 * sending, and RequestUnsafe turns an unsuccessful acknowledgement into a ServerException.
 */
using System;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Security.Authentication;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using MyPhone.Notifications.Extensions;
using Serilog;
using _talraNo.Data.FwProfiles;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Network.MyPhone.State;
using MyPhone.Notifications;

namespace _talraNo.Data.Network.MyPhone
{
    public sealed class MyPhoneSessionImpl : IMyPhoneSession
    {
        private readonly ILogger _log;
        private readonly IMyPhoneHttpClient _client;
        private readonly ISchedulerProvider _schedulerProvider;

        public AuthData AuthData { get; }
        private readonly CompositeDisposable _subscriptions = new();
        private readonly InstanceCounter<MyPhoneSessionImpl> _counter = new();

        public MyPhoneSessionImpl(
            string profileGuid,
            AuthData authData,
            IMyPhoneHttpClient client,
            ILoggerFactory loggerFactory,
            ISchedulerProvider schedulerProvider,
            IFwProfileParser fwProfileParser,
            IAsserts asserts)
        {
            // Registering the counter with _subscriptions means Dispose releases it together with
            // the stream connections.
            _counter.DisposeWith(_subscriptions);
            _log = loggerFactory.GetForInstance<MyPhoneSessionImpl>(_counter);
            _log.Debug("Created for profile {ProfileGuid}", profileGuid);

            AuthData = authData;
            _client = client;
            _schedulerProvider = schedulerProvider;

            ProfileGuid = profileGuid;
            Capabilities = new MyPhoneCapabilities(authData.Version);

            // Publish gives the channel stream and the status stream one shared channel
            // subscription, which starts only at Connect below. ConcatMap handles events strictly
            // in order, so messages after Start wait until the my-info request finishes.
            // IgnoreElements drops that request's responses and passes on only its failure or
            // completion. An unknown event type throws and ends the whole channel stream with an
            // error.
            var channelStreamUnsafe = Observable.Publish(
                _client.CreateChannel(
                    authData.UrlSet.ChannelUrl,
                    authData.SessionId,
                    authData.Pass,
                    authData.StreamReadTimeout,
                    _schedulerProvider.Main)
                    .ConcatMap(ev => ev switch
                    {
                        IChannelEvent.Start => RequestUnsafe(new RequestMyInfo().ToGm()).IgnoreElements(),
                        IChannelEvent.Message m => Observable.Return(m.gm),
                        _ => throw new InvalidDataException("Unknown event type")
                    })
                    .Do(
                        _ => { },
                        e =>
                        {
                            _log.Error(e,"ChannelStream failed");
                        },
                        () =>
                        {
                            _log.Error("ChannelStream Completed");
                        }));

            // Subscribers of ChannelStream see a channel failure as plain completion; the failure
            // itself shows only as Disconnected on StatusStream.
            ChannelStream = channelStreamUnsafe.OnErrorComplete();


            // Replay with a buffer of one hands each new subscriber the latest status at once,
            // which PerformRequest's Take(1) relies on. The sequence starts at
            // default(SessionStatus). The first message yields Connected, and later messages are
            // dropped by DistinctUntilChanged. A channel error yields Disconnected and ends the
            // stream.
            var statusStream = Observable.Replay(
                channelStreamUnsafe
                    .Select(_=> SessionStatus.Connected)
                    .DistinctUntilChanged()
                    .StartWith(default(SessionStatus))
                    .OnErrorReturnItem(SessionStatus.Disconnected)
                    .Do((SessionStatus status) =>
                    {
                        _log.Debug("Status {SessionStatus}", status);
                    })
                    .ObserveOn(schedulerProvider.Main),1);
            StatusStream = statusStream;

            var startupRequestsStream = CreateStartupRequestsStream(statusStream);

            //connection event stream includes both channel stream and initial startup requests.
            var connectionsUnsafeStream = Observable.Publish(
                ChannelStream.Merge(startupRequestsStream).OnErrorComplete()
            ).RefCount();
            // The merged stream is published with RefCount, so the startup chain is subscribed
            // only while the state object holds a subscription, and an error in either source ends
            // it as completion.
            State = new MyPhoneSessionState(this, loggerFactory, connectionsUnsafeStream, schedulerProvider, fwProfileParser, asserts, Capabilities);

            // Both Connect calls come after every derived stream and State are built, since a
            // published stream does not keep what it emitted before a subscriber attached.
            channelStreamUnsafe.Connect().DisposeWith(_subscriptions);
            statusStream.Connect().DisposeWith(_subscriptions);
        }

        public string ProfileGuid { get; }
        public Uri? ServerUri => AuthData.UrlSet.MyPhoneUrl;
        public MyPhoneCapabilities Capabilities { get; }
        public IObservable<SessionStatus> StatusStream { get; }
        public MyPhoneSessionState State { get; }

        public IObservable<GenericMessage> ChannelStream { get; }
        /// <summary>
        /// Nothing is sent until the result is subscribed. Then the current status is read once.
        /// Any status other than Connected makes the returned observable fail with
        /// NotConnectedException instead of sending.
        /// </summary>
        public IObservable<GenericMessage> PerformRequest(GenericMessage gm)
        {
            return StatusStream
                .Take(1)
                .SwitchMap<SessionStatus, GenericMessage>(status =>
                {
                    if (status != SessionStatus.Connected)
                    {
                        throw new NotConnectedException("Session is not ready");
                    }

                    return RequestUnsafe(gm);
                });
        }

        public IObservable<DownloadProgress> UploadFile(string relativeUrl, string filePath)
        {
            // The upload target resolves against the MyPhone URL unless relativeUrl is already an
            // absolute http(s) address.
            return _client.Upload(CreateAbsoluteUri(relativeUrl, RelativeEndpointType.MyPhone), filePath, AuthData.SessionId, _schedulerProvider.Main);
        }

        /// <summary>
        /// Unlike PerformRequest this skips the status check, which the Start handler needs because
        /// Connected is only emitted once channel messages arrive.
        /// </summary>
        private IObservable<GenericMessage> RequestUnsafe(GenericMessage request)
        {
            var generateUri = AuthData.UrlSet.MyPhoneUrl;

            var streamUnsafe = _client.Request(generateUri, AuthData.SessionId, request, _schedulerProvider.Main)
                .Do(response =>
                {
                    var ack = response.Acknowledge;
                    // A missing acknowledgement or one with Success true passes through; only an
                    // explicit false fails the stream.
                    if (ack is { Success: false })
                    {
                        var serverException = new ServerException(
                            ack.ErrorType,
                            ack.ErrorCode,
                            ack.Parameters,
                            ack.Message);
                        // The request's MessageId is attached so the error can be matched to the
                        // request that caused it.
                        serverException.RequestId = request.MessageId;
                        throw serverException;
                    }
                });

            return streamUnsafe;
        }

        public Uri CreateAbsoluteUri(string relativeUrl, RelativeEndpointType relativeTo)
        {
            if (relativeUrl.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ||
                relativeUrl.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                return new Uri(relativeUrl, UriKind.Absolute);
            }

            var mainUrl = AuthData.UrlSet.MyPhoneUrl ?? throw new Exception("Failed to create MyPhone uri");
            return relativeTo switch
            {
                RelativeEndpointType.MyPhone => new Uri(mainUrl, relativeUrl),
                RelativeEndpointType.FQDN => new Uri(new Uri(mainUrl.GetLeftPart(UriPartial.Authority)), relativeUrl),
                _ => throw new NotImplementedException($"Unknown type {nameof(RelativeEndpointType)} {relativeTo}")
            };
        }

        public Uri? CreateAbsoluteUri(Uri relativeUri)
        {
            if (relativeUri.IsAbsoluteUri)
            {
                return relativeUri;
            }

            // When TryCreate fails, fullUri stays null and that null is returned.
            Uri.TryCreate(ServerUri, relativeUri, out var fullUri);
            return fullUri;
        }

        public Uri GetCurrentDomain() => new(ServerUri.GetLeftPart(UriPartial.Authority));

        public void Dispose()
        {
            // The IsDisposed check makes repeated Dispose calls no-ops. State is disposed before
            // the channel and status connections are released.
            if (!_subscriptions.IsDisposed)
            {
                State.Dispose();
                _subscriptions.Dispose();
                _log.Debug("Disposed");
            }
        }

        /// <summary>
        /// Only the first Connected status starts the chain. Chat providers are requested after the
        /// system parameters, and StartWith makes the parameters message come out first.
        /// </summary>
        private IObservable<GenericMessage> CreateStartupRequestsStream(IObservable<SessionStatus> statusStream) =>
            statusStream
                .Where(status => status == SessionStatus.Connected)
                .Take(1)
                .SwitchMap(_ =>
                    PerformRequest(new RequestGetSystemParameters().ToGm())
                        .DoOnError(err => _log.Error(err, "Failed to get system parameters"))
                        .SwitchMap(sysParamsGm =>
                        {
                            // A response without system parameters throws, which sends the chain
                            // into the retry below like any failed request.
                            if (sysParamsGm.SystemParameters is null)
                            {
                                throw new Exception("Initial system parameters request failed - invalid response");
                            }

                            return sysParamsGm.SystemParameters?.ChatIsEnabled == true
                                ? PerformRequest(new RequestAvailableProviders().ToGm())
                                    .DoOnError(err => _log.Error(err, "Failed to get chat providers"))
                                    .StartWith(sysParamsGm)
                                : Observable.Return(sysParamsGm);
                        }))
                .RetryWithBackOff((Exception e, int counter) =>
                {
                    // The delay grows by five seconds per attempt and is capped at a minute:
                    // counter 1 gives 10 s, counter 2 gives 15 s, and counter 11 and above give 60
                    // s. A retry resubscribes to the replayed status, so it restarts as soon as
                    // the latest status is Connected.
                    var reconnectionTimeout = Math.Min(60, 5 + 5 * counter);
                    _log.Error(e,
                        "Failed to get initial data. New attempt in {StartupReRequestTimeout} seconds",
                        reconnectionTimeout);
                    return (TimeSpan?)TimeSpan.FromSeconds(reconnectionTimeout);
                }, _schedulerProvider.Main)
                .DoOnComplete(() => _log.Debug("StartupRequests - Ok"));
    }
}
