/*
 * Reacts to license acceptance by running four subscriptions. Broadcast provisioning is switched
 * on or off from the profile list. Provisioning files opened with the app are read and added as
 * active profiles. Provisioning URLs from protocol activation or broadcast are downloaded and
 * added as active profiles. The active profile's reprovisioning URLs are fetched on start and on
 * each TriggerReprovisioning call, with retries. All of this work stays idle while the license is
 * not accepted. Downloads use GetProvTextFromUrls. It sends a GET request to each distinct URL and
 * reads the body of the response that Race picks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Profiles.Broadcast;
using _talraNo.Data.Util;
using _talraNo.Data.License;
using Serilog;

namespace _talraNo.Data.Profiles
{
    public class ProvisioningEventHandlerImpl : IProvisioningEventHandler
    {
        private readonly ILogger _log;
        private readonly IAppActivatedEventService _appActivatedEventService;
        private readonly IProfileRegistry _profileRegistry;
        private readonly IHttpClient _httpClient;
        private readonly ISchedulerProvider _schedulerProvider;

        /// <summary>
        /// Fed only by TriggerReprovisioning; a Subject keeps no values, so triggers sent while the
        /// license is not accepted are lost.
        /// </summary>
        private readonly Subject<Unit> _triggerSubject = new();

        public ProvisioningEventHandlerImpl(
            ILoggerFactory loggerFactory,
            IAppActivatedEventService appActivatedEventService,
            IHttpClient httpClient,
            IProfileRegistry profileRegistry,
            ISchedulerProvider schedulerProvider,
            IBroadcastProvisioning broadcastProvisioning,
            ILicenseService licenseService
        )
        {
            _appActivatedEventService = appActivatedEventService;
            _profileRegistry = profileRegistry;
            _httpClient = httpClient;
            _schedulerProvider = schedulerProvider;
            _log = loggerFactory.Get<ProvisioningEventHandlerImpl>();
            // Broadcast runs only when the license is accepted and no profile is active, an empty
            // list included. DistinctUntilChanged keeps Start and Stop from being called again for
            // the same state.
            licenseService.LicenseAcceptedStream
                .CombineLatest(
                    _profileRegistry.GetProfilesStream(),
                    (licenseAccepted, profiles) =>
                        licenseAccepted && (profiles.IsEmpty() ||
                        profiles.All(profile => !profile.IsActive))
                )
                .DistinctUntilChanged()
                .Subscribe(activateBroadcast =>
                {
                    if (activateBroadcast)
                        broadcastProvisioning.Start();
                    else
                        broadcastProvisioning.Stop();
                });

            licenseService.LicenseAcceptedStream
                .SwitchMap(licenseAccepted =>
                {
                    // Never, rather than Empty, keeps the outer stream alive until the license
                    // state changes.
                    if (!licenseAccepted)
                        return Observable.Never<string>();

                // Protocol events are read only after the profile list has emitted once. Every
                // path in a file activation is logged, but only paths that pass IsProvisioningFile
                // are read.
                return _profileRegistry.GetProfilesStream()
                        .Take(1)
                        .SwitchMap(_ => _appActivatedEventService.LastProtocolEventStream
                            .SelectNotNull(protocolEvent => protocolEvent as IAppActivationEvent.File))
                        .SelectMany(fileActivatedEvent => fileActivatedEvent.FilesPaths)
                        .Do(filePath =>
                            _log.Debug("Provisioning with file {ProvisioningFile}", filePath))
                        .Where(ProfilesUtils.IsProvisioningFile)
                        .SwitchMap(provisioningFilePath =>
                            Observable.FromAsync(token => File.ReadAllTextAsync(provisioningFilePath, token),
                                schedulerProvider.Main).OnErrorComplete(
                                e => _log.Error(e,
                                    "Failed to fetch content of the file {ProvisioningFile}",
                                    provisioningFilePath)));
                })
                .Subscribe(
                    content =>
                    {
                        // Profiles from files are always activated (true).
                        _profileRegistry.AddProfile(content, true);
                    },
                    error =>
                    {
                        _log.Fatal(error, "Profile registry processing stream failed");
                    }
                );

            // Like the file path, this waits for the first profile list emission. Each protocol
            // provisioning URL is wrapped as a one-element list so it shares a type with the
            // broadcast stream.
            IObservable<ImmutableList<Uri>> provisioningViaProtocolUrlStream = _profileRegistry
                .GetProfilesStream()
                .Take(1)
                .SwitchMap(_ => appActivatedEventService.LastProtocolEventStream)
                .SelectNotNull(
                    protocolEvent => protocolEvent is IAppActivationEvent.ProvisioningUrl provisioningUrl
                        ? ImmutableList.Create(provisioningUrl.Url)
                        : null
                );

            IObservable<ImmutableList<Uri>> provisioningViaBroadcastStream = broadcastProvisioning.UrlReceivedStream
                .Do(_ => _log.Debug("Triggered broadcast provisioning"))
                .Select(ImmutableList.Create);

            licenseService.LicenseAcceptedStream
                .SwitchMap(licenseAccepted =>
                {
                    if (!licenseAccepted)
                        return Observable.Never<Unit>();

                    // ConcatMap runs one provisioning at a time, in arrival order, from either
                    // source. A failure is logged and only that attempt ends.
                    return Observable.Merge(provisioningViaProtocolUrlStream, provisioningViaBroadcastStream)
                        .ConcatMap(
                            urls => RunProvisioningViaUrls(urls, activateProfile: true)
                                .OnErrorComplete(e => _log.Error("Provisioning failed"))
                        );
                })
                .Subscribe();

            licenseService.LicenseAcceptedStream
                .SwitchMap(licenseAccepted =>
                {
                    if (!licenseAccepted)
                        return Observable.Never<Unit>();

                    // StartWith runs a reprovisioning pass as soon as the license is accepted,
                    // without waiting for a trigger. Each pass reads the active profile once. It
                    // yields null when no profile is active or the profile has no reprovisioning
                    // URLs. Strings that do not convert to absolute URIs are dropped.
                    return _triggerSubject.StartWith(Unit.Default)
                        .SwitchMap(_ =>
                            _profileRegistry.GetActiveProfileStream()
                                .DistinctUntilChanged(x => x?.Guid).Select(
                                    profile => profile == null || profile.ReprovisioningUrls.IsEmpty()
                                        ? null
                                        : profile.ReprovisioningUrls.SelectNotNull(url =>
                                            url.ToUri(UriKind.Absolute)
                                        )
                                )
                                .Take(1)
                        ).SwitchMap(urls =>
                            {
                                if (urls is null)
                                    return Observable.Empty<Unit>();

                                // Reprovisioning adds the profile without activating it.
                                return RunProvisioningViaUrls(urls, activateProfile: false)
                                    .RetryWithBackOff(
                                        (Exception e, int attempt) =>
                                        {
                                            // The delay grows by 5 seconds per attempt and is
                                            // capped at 120. Attempt 3 waits 20 seconds, and from
                                            // attempt 23 on every wait is 120.
                                            var s = Math.Min(120, 5 + 5 * attempt);
                                            _log.Error(
                                                "Reprovisioning failed, try again in {ReprovisioningTimeout} seconds",
                                                s
                                            );
                                            return (TimeSpan?)TimeSpan.FromSeconds(s);
                                        },
                                        _schedulerProvider.Main
                                    );
                            }
                        );
                })
                .Subscribe();
        }

        public void TriggerReprovisioning()
        {
            _triggerSubject.OnNext(default);
        }

        /// <summary>
        /// Only the first text from GetProvTextFromUrls is used. ToResult turns the outcome into a
        /// value, so the stream emits Unit whether or not a profile was added.
        /// </summary>
        private IObservable<Unit> RunProvisioningViaUrls(
            IEnumerable<Uri> urls,
            bool             activateProfile
        ) =>
            GetProvTextFromUrls(urls)
                .Take(1)
                .ToResult()
                .Select(result =>
                {
                    var content = result.GetValue();
                    // A null value means no text was fetched, so the error is logged and the
                    // registry is left unchanged.
                    if (content == null)
                    {
                        _log.Error(result.GetError(), "Fetching provisioning config using urls failed");
                        return Unit.Default;
                    }

                    _log.Information("Fetching provisioning config using urls succeeded");
                    _profileRegistry.AddProfile(content, activateProfile);
                    return Unit.Default;
                });

        /// <summary>
        /// Duplicate URLs are removed, so each address gets one GET request with no headers. Race
        /// chooses which response's body is read into a string.
        /// </summary>
        public IObservable<string> GetProvTextFromUrls(IEnumerable<Uri> urls) =>
            urls.Distinct()
                .Select(url => _httpClient.PerformRequest(new Request(url, Request.HttpMethod.Get, Request.NoHeaders), _schedulerProvider.Main))
                .ToList()
                .Race()
                .SwitchMap(
                    response =>
                        Observable.FromAsync(
                            async token =>
                            {
                                // Both the content stream and the reader are disposed once the
                                // body has been read to the end.
                                await using Stream stream = response.GetContent();
                                using StreamReader reader = new(stream);
                                return await reader.ReadToEndAsync(token);
                            },
                            _schedulerProvider.Main
                        )
                );
    }
}
