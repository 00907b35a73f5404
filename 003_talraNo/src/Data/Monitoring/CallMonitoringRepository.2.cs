using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Profiles;
using _talraNo.Data.Util;

namespace _talraNo.Data.Monitoring {
    internal sealed class CallMonitoringRepository : ICallMonitoringRepository, IDisposable {
        public IObservable<QualityMonitoringStatus> StatusStream { get; }
        private readonly CompositeDisposable _subscriptions = new();

        public CallMonitoringRepository(IProfileRegistry profileRegistry, ICallMonitoringService callMonitoringService) {

            // While no profile is active the stream emits Unknown; switching profiles drops the
            // previous profile's monitoring stream.
            IConnectableObservable<QualityMonitoringStatus> observable = profileRegistry.GetActiveProfileGuidStream()
                .SwitchMap(profileGuid => {
                    return profileGuid != null
                        ? callMonitoringService.CreateMonitoringEnabledStream(profileGuid)
                        : Observable.Return(QualityMonitoringStatus.Unknown);
                }).Replay(1);
            observable.Connect().DisposeWith(_subscriptions);
            StatusStream = observable;
        }

        public void Dispose() {
            _subscriptions.Dispose();
            _subscriptions.Clear();
        }
    }
}
