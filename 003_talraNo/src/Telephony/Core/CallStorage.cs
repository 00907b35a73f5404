/*
 * Keeps the current set of calls and publishes every change as an immutable snapshot, with all
 * work checked to run on the Vce thread. Add subscribes to each call's status, with repeated
 * statuses dropped and delivery moved onto the Vce scheduler. When Disconnected arrives, the call
 * and its subscription are disposed and removed, and a new snapshot is emitted. The subject starts
 * with an empty list, so new subscribers get a current value at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using _talraNo.Data.Util;
using System.Collections.Immutable;

namespace _talraNo.Telephony.Core
{
    internal sealed class CallStorage : IDisposable
    {
        private readonly List<CoreCallImpl> _calls = new();
        private readonly Dictionary<string, IDisposable> _subscriptions = new();
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly IAsserts _asserts;
        private readonly BehaviorSubject<ImmutableList<ICoreCall>> _callsSubject = new(ImmutableList<ICoreCall>.Empty);

        public CallStorage(ISchedulerProvider schedulerProvider, IAsserts asserts)
        {
            _schedulerProvider = schedulerProvider;
            _asserts = asserts;
        }

        public void Add(CoreCallImpl call)
        {
            _asserts.AssertVceThread();

            // The indexer overwrites any entry already stored under the same Id.
            _subscriptions[call.Id] = call
                .GetCallStateStream()
                .Select(static state => state.Status)
                .DistinctUntilChanged()
                .ObserveOn(_schedulerProvider.Vce)
                .Subscribe(
                    status => OnCallStateChange(call.Id, status));

            _calls.Add(call);
            OnCallListChanged();
        }

        public IObservable<ImmutableList<ICoreCall>> GetCallsStream()
        {
            return _callsSubject;
        }

        public void DropAll()
        {
            _asserts.AssertVceThread();

            // Loops over the immutable snapshot, so removals caused by later Disconnected statuses
            // cannot disturb the iteration.
            foreach (var call in _callsSubject.Value)
            {
                call.Disconnect();
            }
        }

        public void Dispose()
        {
            _asserts.AssertVceThread();

            foreach (var disposable in _subscriptions.Values)
            {
                disposable.Dispose();
            }

            // Only status subscriptions end here; the stored calls and the subject stay as they
            // are.
            _subscriptions.Clear();
        }

        private void OnCallStateChange(string id, CallStatus status)
        {
            _asserts.AssertVceThread();

            if (status == CallStatus.Disconnected)
            {
                _subscriptions[id]?.Dispose();

                _subscriptions.Remove(id);
                int index = _calls.FindIndex(x => x.Id == id);

                // FindIndex gives -1 when no call with this Id is stored.
                if (index != -1)
                {
                    _calls[index].Dispose();
                    _calls.RemoveAt(index);
                }

                OnCallListChanged();
            }
        }

        private void OnCallListChanged()
        {
            _asserts.AssertVceThread();

            // The copy keeps emitted lists unchanged by later edits to _calls.
            _callsSubject.OnNext(_calls.Cast<ICoreCall>().ToImmutableList());
        }
    }
}
