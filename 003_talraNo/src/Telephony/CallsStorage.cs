/*
 * Tracks every active call in a dictionary keyed by call id and republishes an immutable snapshot
 * of it on a behavior subject after each change. SIP calls come and go through Update from
 * core-call batches. Remote calls are added through AddRemoteCall and removed by their own
 * disconnect callback. CallsFactory builds both kinds from the services it holds. PrependCallData
 * registers init data by number while a subscription is alive, so AddRemoteCall can attach it if
 * it runs meanwhile.
 */
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Telephony.Core;
using _talraNo.Data.Util;
using _talraNo.Telephony.Phones;
using _talraNo.Data.Network;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Recordings;
using System.Reactive.Disposables;

namespace _talraNo.Telephony
{

    public class CallsFactory
    {

        private ILoggerFactory loggerFactory;
        private ILocalConnectionService lcService;
        private IMyPhoneManager myPhoneManager;
        private IRecordingService recordingService;

        private ISchedulerProvider schedulerProvider;

        private ICallInfoService callInfoService;


        public CallsFactory(ILoggerFactory loggerFactory, ILocalConnectionService lcService, IMyPhoneManager myPhoneManager,
            IRecordingService recordingService, ISchedulerProvider schedulerProvider, ICallInfoService callInfoService)
        {
            this.loggerFactory = loggerFactory;
            this.lcService = lcService;
            this.myPhoneManager = myPhoneManager;
            this.recordingService = recordingService;
            this.schedulerProvider = schedulerProvider;
            this.callInfoService = callInfoService;
        }

        public CallImpl CreateSipCall(ICoreCall coreCall)
        {
            return new CallImpl(coreCall, loggerFactory, lcService, recordingService, callInfoService);
        }

        public RemoteCall CreateRemoteCall(string profileGuid, int lcId, string deviceContact, Action<string> onRemoteCallDisconnect, CallInitData callInitData)
        {
            return new RemoteCall(profileGuid, callInitData, lcId, deviceContact, onRemoteCallDisconnect, loggerFactory, lcService, callInfoService, schedulerProvider, myPhoneManager, recordingService);
        }

    }

    public class CallsStorage
    {

        private readonly CallsFactory _factory;
        private readonly ISchedulerProvider _schedulerProvider;

        private readonly IAsserts _asserts;
        
        /// <summary>
        /// The dictionary holds the current state and the subject only carries copies, so each
        /// mutation must be followed by OnNext or subscribers keep a stale list.
        /// </summary>
        private readonly Dictionary<string, ICall> _calls = new();
        /// <summary>
        /// Starts with an empty list so that new subscribers get a value at once.
        /// </summary>
        private readonly BehaviorSubject<ImmutableList<ICall>> _callsSubj = new(ImmutableList<ICall>.Empty);
        /// <summary>
        /// Keyed by number, and an entry exists only while its PrependCallData subscription lives;
        /// a second prepend for the same number overwrites the first, and either disposal removes
        /// the key.
        /// </summary>
        private readonly Dictionary<string, CallInitData> _remoteCallInitialData = new ();


        public IObservable<ImmutableList<ICall>> CallsStream { get; }
        


        public CallsStorage(CallsFactory factory, ISchedulerProvider schedulerProvider, IAsserts asserts)
        {
            _factory = factory;
            CallsStream = _callsSubj;
            _schedulerProvider = schedulerProvider;
            _asserts = asserts;
        }

        public IObservable<ICall> FindCall(IObservable<ICoreCall> coreCallStream)
        {
            // SwitchMap drops the wait for an earlier core call as soon as a newer one arrives.
            return coreCallStream.SwitchMap(coreCall =>
            {
                _asserts.AssertMainThread();
                if (coreCall == null)
                {
                    throw new LocalizedException("t_CallFailed/Text", "The core call was not initilized");
                }
                
                // The subject replays its current list, so an already stored call is found
                // immediately; otherwise this waits for the first snapshot holding that id and
                // errors if none comes within 10 seconds on the main scheduler.
                var remoteCall =
                    CallsStream.SelectNotNull(calls => calls.FirstOrDefault(call => call.Id == coreCall.Id))
                    .Timeout(TimeSpan.FromSeconds(10), _schedulerProvider.Main)
                    .Take(1);

                return remoteCall;
            });
        }

        public ICall AddRemoteCall(string profileGuid, int lcId, CorrelationId correlationId, string deviceContact)
        {
            // Dn is tried first and caller id second; if neither matches, null init data is passed
            // on to the call.
            var initCallData = _remoteCallInitialData.GetValueOrDefault(correlationId.Dn)
                ?? _remoteCallInitialData.GetValueOrDefault(correlationId.CallerId);
            var remoteCall = _factory.CreateRemoteCall(profileGuid, lcId, deviceContact, OnRemoteCallDisconnect, initCallData);

            // Dictionary.Add throws on a duplicate id, before anything is published.
            _calls.Add(remoteCall.Id, remoteCall);
            _callsSubj.OnNext(_calls.Values.ToImmutableList());

            // The snapshot is emitted before Initialize runs, so subscribers can see the call
            // before it is initialized.
            remoteCall.Initialize();
            return remoteCall;
        }

        public void Update(IEnumerable<ICoreCall> newCalls, IEnumerable<ICoreCall> removedCalls)
        {
            // Additions run before removals, so a call both added and removed in one batch ends up
            // gone; if either step throws, earlier dictionary changes stay but no snapshot is
            // emitted.
            Add(newCalls);
            Remove(removedCalls);
            _callsSubj.OnNext(_calls.Values.ToImmutableList());
        }
        
        public IObservable<T> PrependCallData<T>(CallInitData callInitData, Func<IObservable<T>> actionWithCallData)
        {
            // The entry is added on subscribe and removed on disposal, completion or error of the
            // inner sequence.
            return Observable.Using(() =>
                {
                    _remoteCallInitialData[callInitData.Number] = callInitData;
                    return Disposable.Create(() => { _remoteCallInitialData.Remove(callInitData.Number); });
                },
                _ => actionWithCallData());
        }

        private void OnRemoteCallDisconnect(string callId)
        {
            // Disposes the call if found, then throws for an unknown id without publishing.
            var exists = _calls.Remove(callId, out var removedCall);
            removedCall?.Dispose();

            if (!exists)
            {
                throw new ArgumentException("Remote call already removed");
            }

            _callsSubj.OnNext(_calls.Values.ToImmutableList());
        }

        private void Add(IEnumerable<ICoreCall> newCalls)
        {
            foreach (var c in newCalls)
            {
                if (_calls.ContainsKey(c.Id))
                {
                    throw new ArgumentException("call duplicate detected");
                }

                var call = _factory.CreateSipCall(c);
                _calls.Add(c.Id, call);
            }
        }

        /// <summary>
        /// Throws on the first missing id, leaving later ids in the batch unprocessed.
        /// </summary>
        private void Remove(IEnumerable<ICoreCall> removedCalls)
        {
            foreach (var c in removedCalls)
            {
                var exists = _calls.Remove(c.Id, out var removedCall);
                removedCall?.Dispose();

                if (!exists)
                {
                    throw new ArgumentException("call already removed");
                }
            }
        }

    }

}
