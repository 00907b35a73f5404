/*
 * Ties provisioning and reprovisioning to the license and profile streams through subscriptions
 * made in the constructor, which last as long as the instance. While the license is accepted,
 * profiles are added from opened provisioning files, from protocol-activation URLs and from
 * broadcast-received URLs. The active profile's reprovisioning URLs are fetched at start, on a
 * profile change and whenever TriggerReprovisioning fires. Broadcast discovery runs only while the
 * license is accepted and no profile is active. The URL-based paths share RunProvisioningViaUrls,
 * which takes the first config text from GetProvTextFromUrls and hands it to the profile registry.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.License;
using _talraNo.Data.Network.Http;
using _talraNo.Data.Profiles.Broadcast;
using _talraNo.Data.Util;
using Serilog;

namespace _talraNo.Data.Profiles;

public class ProvisioningEventHandlerImpl : IProvisioningEventHandler
{
    private readonly ILogger _log;
    private readonly IAppActivatedEventService _appActivatedEventService;
    private readonly IProfileRegistry _profileRegistry;
    private readonly IHttpClient _httpClient;
    private readonly ISchedulerProvider _schedulerProvider;
    /// <summary>
    /// Pushed by TriggerReprovisioning; each push restarts the reprovisioning chain so the active
    /// profile's URLs are fetched again.
    /// </summary>
    private readonly Subject<Unit> _triggerSubject = new();

    public ProvisioningEventHandlerImpl(
        ILoggerFactory loggerFactory,
        IAppActivatedEventService appActivatedEventService,
        IHttpClient httpClient,
        IProfileRegistry profileRegistry,
        ISchedulerProvider schedulerProvider,
        IBroadcastProvisioning broadcastProvisioning,
        ILicenseService licenseService)
    {
        _appActivatedEventService = appActivatedEventService;
        _profileRegistry = profileRegistry;
        _httpClient = httpClient;
        _schedulerProvider = schedulerProvider;
        _log = loggerFactory.Get<ProvisioningEventHandlerImpl>();

        // Recomputed whenever the license flag or the profile list changes, and
        // DistinctUntilChanged keeps Start and Stop from being repeated for the same state.
        // Example: license accepted and one active profile gives false, so broadcast is stopped.
        licenseService.LicenseAcceptedStream
            .CombineLatest(_profileRegistry.GetProfilesStream(), (licenseAccepted, profiles) =>
                licenseAccepted && (profiles.IsEmpty() || profiles.All(profile => !profile.IsActive)))
            .DistinctUntilChanged()
            .Subscribe(activateBroadcast => 
            {
                if (activateBroadcast)
                {
                    broadcastProvisioning.Start();
                }
                else
                {
                    broadcastProvisioning.Stop();
                }
            });

        // When the license flag turns false, the switch drops the current file pipeline and waits
        // on Never, so no file is read until the license is accepted again.
        licenseService.LicenseAcceptedStream
            .SwitchMap(licenseAccepted =>
            {
                if (!licenseAccepted)
                {
                    return Observable.Never<string>();
                }

                // Take(1) on the profile list waits for the registry's first emission before
                // listening to activation events.
                return _profileRegistry.GetProfilesStream()
                    .Take(1)
                    .SwitchMap(_ => _appActivatedEventService.LastProtocolEventStream.SelectNotNull(
                        protocolEvent => protocolEvent as IAppActivationEvent.File))
                    .SelectMany(fileActivatedEvent => fileActivatedEvent.FilesPaths)
                    .Do(filePath => _log.Debug("Provisioning with file {ProvisioningFile}", filePath))
                    .Where(ProfilesUtils.IsProvisioningFile)
                    .SwitchMap(provisioningFilePath => Observable
                        .FromAsync(
                            token => File.ReadAllTextAsync(provisioningFilePath, token),
                            schedulerProvider.Main)
                        .OnErrorComplete(
                            e => _log.Error(e, "Failed to fetch content of the file {ProvisioningFile}",
                                provisioningFilePath)));
            })
            .Subscribe(
                content => _profileRegistry.AddProfile(content),
                error => _log.Fatal(error, "Profile registry processing stream failed")
            );

        // Protocol URL events become single-element lists; other event types map to null and are
        // dropped by SelectNotNull.
        var provisioningViaProtocolUrlStream = _profileRegistry.GetProfilesStream()
            .Take(1)
            .SwitchMap(_ => _appActivatedEventService.LastProtocolEventStream)
            .SelectNotNull(protocolEvent =>
                protocolEvent is IAppActivationEvent.ProvisioningUrl provisioningViaUrlProtocolEvent
                    ? [provisioningViaUrlProtocolEvent.Url]
                    : null as ImmutableList<Uri> /* `null as` to not make compiler confused */);

        // Broadcast URLs arrive as a batch and are wrapped in an immutable list, so both sources
        // share one element type for the merge.
        var provisioningViaBroadcastStream = broadcastProvisioning.UrlReceivedStream
            .Do(_ => _log.Debug("Triggered broadcast provisioning"))
            .Select(urls => ImmutableList.Create(urls));

        licenseService.LicenseAcceptedStream
            .SwitchMap(licenseAccepted =>
            {
                if (!licenseAccepted)
                {
                    return Observable.Never<Unit>();
                }

                // ConcatMap runs one provisioning at a time in arrival order, and these runs
                // activate the added profile. A failed run is logged and completed, so later URLs
                // are still processed.
                return provisioningViaProtocolUrlStream
                    .Merge(provisioningViaBroadcastStream)
                    .ConcatMap(urls => this.RunProvisioningViaUrls(urls, true)
                        .OnErrorComplete(e => _log.Error("Provisioning failed")));
            })
            .Subscribe();

        // reprovisioning

        licenseService.LicenseAcceptedStream
            .SwitchMap(licenseAccepted =>
            {
                if (!licenseAccepted)
                {
                    return Observable.Never<Unit>();
                }

                // StartWith makes the first check happen as soon as the license is accepted,
                // without waiting for a trigger.
                return _triggerSubject.StartWith(Unit.Default)
                    // check URL
                    .SwitchMap(_ => _profileRegistry.GetActiveProfileStream()
                        .DistinctUntilChanged(x => x?.GUID)
                        .Select(profile =>
                        {
                            if (profile == null || profile.ReprovisioningUrls.IsEmpty())
                            {
                                return null;
                            }

                            // URLs that ToUri turns into null are dropped by SelectNotNull.
                            return profile.ReprovisioningUrls.SelectNotNull(
                                url => url.ToUri(UriKind.Absolute));
                        }))
                    .SwitchMap(urls =>
                    {
                        // No active profile or no reprovisioning URLs gives an empty stream; the
                        // switch still cancels any reprovisioning already running.
                        if (urls == null)
                        {
                            return Observable.Empty<Unit>();
                        }

                        // Passes false for activateProfile, unlike the protocol and broadcast
                        // paths.
                        return this.RunProvisioningViaUrls(urls, false)
                            .OnErrorComplete(e => _log.Error("Startup reprovisioning failed"));
                    });
            })
            .Subscribe();
    }

    /// <summary>
    /// Pushes are acted on only while the license is accepted, because otherwise the chain is
    /// parked on Never and not subscribed to the subject.
    /// </summary>
    public void TriggerReprovisioning()
    {
        _triggerSubject.OnNext(Unit.Default);
    }

    /// <summary>
    /// Maps the first fetched text, wrapped by ToResult, to Unit. When the result holds no value,
    /// its error is logged and no profile is added. Otherwise the text goes to the registry with
    /// the given activation flag.
    /// </summary>
    private IObservable<Unit> RunProvisioningViaUrls(IEnumerable<Uri> urls, bool activateProfile)
    {
        return this.GetProvTextFromUrls(urls).Take(1)
            .ToResult()
            .Select(result =>
            {
                var provText = result.GetValue();
                if (provText == null)
                {
                    _log.Error(result.GetError(), "Fetching provisioning config using urls failed");
                    return Unit.Default;
                }

                _log.Information($"Fetching provisioning config using urls succeeded");

                _profileRegistry.AddProfile(provText, activateProfile);
                return Unit.Default;
            });
    }

    public IObservable<string> GetProvTextFromUrls(IEnumerable<Uri> urls)
    {
        // Duplicate URLs are removed so each address is requested only once. One GET request
        // stream is built per URL and the list is passed to Race. The chosen response's body is
        // then read to the end as text on the main scheduler.
        return urls.Distinct()
            .Select(url => _httpClient.PerformRequest(new Request(url.ToString(), Request.HttpMethod.Get)))
            .ToList()
            .Race()
            .SwitchMap(response =>
            {
                // The stream and reader are declared with using inside the async lambda, so both
                // are disposed when the read finishes or fails.
                return Observable.FromAsync(async token => {
                    using var stream = response.GetContent();
                    using var reader = new StreamReader(stream);
                    return await reader.ReadToEndAsync(token);
                    }, _schedulerProvider.Main);
            });
    }
}
