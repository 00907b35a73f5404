/*
 * Creates one PlantronicsCall for each call that appears in the call manager's stream and disposes
 * it when that call is removed. All of these calls share one PlantronicsCallStateManager built
 * from the headset client. A handler is built only through CreatePlantronicsCallHandlerStream,
 * which ties its lifetime to the subscription and reports stream errors to the subscriber.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using _talraNo.Data;
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using _talraNo.Headsets.Fenlario;
using _talraNo.Telephony;
using Serilog;

namespace _talraNo.Headsets.Plantronics
{
    public sealed class PlantronicsCallHandler : IDisposable
    {
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();
        private readonly InstanceCounter<PlantronicsCallHandler> _instanceCounter = new InstanceCounter<PlantronicsCallHandler>();
        private readonly PlantronicsFactory _plantronicsFactory;
        private readonly PlantronicsCallStateManager _plantronicsCallStateManager;
        private readonly IPlantronicsHeadset _device;
        private readonly IPlantronicsCallClient _headsetCallClient;
        private readonly Action<Exception> _onError;
        /// <summary>
        /// Newest call first; entries are matched by CallId when removed.
        /// </summary>
        private readonly LinkedList<PlantronicsCall> _calls = new LinkedList<PlantronicsCall>();
        private readonly HashSet<int> _idsSet = new HashSet<int>();

        private PlantronicsCallHandler(
            IPlantronicsHeadset device
            , IPlantronicsCallClient client
            , ICallManager callManager
            , ILoggerFactory loggerFactory
            , IDialerModel dialerModel
            , PlantronicsFactory plantronicsFactory
            , Action<Exception> onError)
        {
            _instanceCounter.DisposeWith(_subscriptions);

            _device = device;
            _plantronicsFactory = plantronicsFactory;
            _headsetCallClient = client;
            _plantronicsCallStateManager = plantronicsFactory.CreateCallStateManager(client);
            _onError = onError;

            // ToAddRemStream keys calls by Id, so each update lists which calls were added and
            // which were removed.
            callManager.CallsStream
                .ToAddRemStream(call => call.Id)
                .Subscribe(ManageCallList, _onError)
                .DisposeWith(_subscriptions);
        }

        private void ManageCallList(RxExtensions.AddRemChange<ICall> callChange)
        {
            foreach (var newCall in callChange.Added)
            {
                var click2Call = _plantronicsFactory.CreatePlantronicsCall(
                    _device,
                    _headsetCallClient,
                    _plantronicsCallStateManager,
                    _onError,
                    newCall);
                
                _calls.AddFirst(click2Call);
            }
            foreach (var call in callChange.Removed)
            {
                _calls.RemoveIf(pCall => pCall.CallId == call.Id, true);
            }
        }

        public static IObservable<PlantronicsCallHandler> CreatePlantronicsCallHandlerStream(
            ICallManager callManager
            , IDialerModel dialerModel
            , IPlantronicsHeadset device
            , ILoggerFactory loggerFactory
            , IPlantronicsCallClient client
            , PlantronicsFactory plantronicsFactory)
        {
            // Each subscription builds its own handler, emits it once and returns it as the
            // subscription's disposable, so unsubscribing disposes the handler; calls-stream
            // errors go to subscriber.OnError.
            return Observable
                .Create<PlantronicsCallHandler>(subscriber =>
                {
                    var disposable = new PlantronicsCallHandler(device, client, callManager, loggerFactory, dialerModel, plantronicsFactory, subscriber.OnError);
                    subscriber.OnNext(disposable);
                    return disposable;
                });
        }

        /// <summary>
        /// Calls and the calls-stream subscription are disposed before the shared state manager the
        /// calls were created with.
        /// </summary>
        public void Dispose()
        {
            _calls.DisposeAll();
            _calls.Clear();

            _subscriptions.Dispose();

            _plantronicsCallStateManager.Dispose();
        }
    }
}
