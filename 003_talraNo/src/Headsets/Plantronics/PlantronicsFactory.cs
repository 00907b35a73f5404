/*
 * Stores the shared services once and builds the headset parts from them: the client stream, a
 * call handler stream for a device and client pair, a call state manager per client, and a call
 * object wired to the client's call events. Callers supply only what differs per device or call.
 */
using _talraNo.Data.Dialer;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using System;

namespace _talraNo.Headsets.Plantronics
{
    public class PlantronicsFactory
    {

        private readonly ICallManager _callManager;
        private readonly IDialerModel _dialerModel;
        private readonly ILoggerFactory _loggerFactory;
        private readonly IAsserts _asserts;
        private readonly ISchedulerProvider _schedulerProvider;

        public PlantronicsFactory(ICallManager _callManager,
                                    IDialerModel _dialerModel,
                                    ILoggerFactory _loggerFactory,
                                    IAsserts _asserts,
                                    ISchedulerProvider _schedulerProvider)
        {
            // The parameters share the fields' names, so this. is required. Without it, each line
            // would assign a parameter to itself and leave the fields null.
            this._callManager = _callManager;
            this._dialerModel = _dialerModel;
            this._loggerFactory = _loggerFactory;
            this._asserts = _asserts;
            this._schedulerProvider = _schedulerProvider;
        }

        public IObservable<PlantronicsClient> CreateClientStream()
        {
            return PlantronicsClient.CreateClientStream(_loggerFactory, _asserts);
        }

        public IObservable<PlantronicsCallHandler> CreateCallHandlerStream(PlantronicsSet plSet)
        {
            // Takes the device and call client from the set and passes this factory itself as the
            // last argument.
            return PlantronicsCallHandler.CreatePlantronicsCallHandlerStream(_callManager, _dialerModel, plSet.Device, _loggerFactory, plSet.CallClient, this);
        }


        public PlantronicsCallStateManager CreateCallStateManager(IPlantronicsCallClient client)
        {
            return new PlantronicsCallStateManager(client, _loggerFactory, _asserts);
        }

        public PlantronicsCall CreatePlantronicsCall(IPlantronicsHeadset device,
                                                     IPlantronicsCallClient client,
                                                     PlantronicsCallStateManager plantronicsCallStateManager,
                                                     Action<Exception> errorHandler,
                                                     ICall call)
        {
            // The call receives the client's CallEventStream rather than the client, so through
            // this argument it can only observe events. The scheduler provider is used only here.
            return new PlantronicsCall(dialerModel: _dialerModel,
                                       loggerFactory: _loggerFactory,
                                       call: call,
                                       device: device,
                                       callEventStream: client.CallEventStream,
                                       schedulerProvider: _schedulerProvider,
                                       plantronicsCallStateManager: plantronicsCallStateManager,
                                       errorHandler: errorHandler);
        }
    }
}
