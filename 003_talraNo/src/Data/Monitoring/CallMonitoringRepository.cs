/*
 * Exposes the quality-monitoring status of whichever profile is active. Each active profile GUID
 * goes through SwitchMap: a null GUID yields Unknown, and any other GUID yields the service's
 * monitoring-enabled stream for that profile.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;

namespace _talraNo.Data.Monitoring;

internal sealed class CallMonitoringRepository : ICallMonitoringRepository, IDisposable {
  public CallMonitoringRepository(IProfileRegistry profileRegistry, ICallMonitoringService callMonitoringService) {
    var statusStream = profileRegistry
      .GetActiveProfileGuidStream()
      .SwitchMap((profileGuid) => profileGuid is null ? Observable.Return(QualityMonitoringStatus.Unknown) : callMonitoringService.CreateMonitoringEnabledStream(profileGuid))
      .Replay(1);

    // Connecting here subscribes upstream at once, so Replay(1) caches the latest status before
    // anyone subscribes; Dispose ends this connection.
    statusStream.Connect().DisposeWith(_subscriptions);
    StatusStream = statusStream;
  }

  public IObservable<QualityMonitoringStatus> StatusStream { get; }

  public void Dispose() {
    _subscriptions.Dispose(); _subscriptions.Clear();
  }

  readonly CompositeDisposable _subscriptions = new();
}
