/*
 * Wraps one COM headset session for this softphone. CreateClientStream registers with a new
 * session manager for each subscription and hands out the client, and disposing the client
 * unregisters and releases the COM objects. Call-state events are kept only when they come from
 * this app's registered name, and they are turned into PlantronicsCallEvent values. Device-state
 * changes re-read the active device into a fresh headset stream. The Do* methods send call
 * commands by id, and that id returns in the call events.
 */
using _talraNo.Data.Util;
using _talraNo.Data.Util.DebugTools;
using Interop.Plantronics;
using ReactiveUI;
using Serilog;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.InteropServices;

namespace _talraNo.Headsets.Plantronics
{
    public sealed class PlantronicsClient : IPlantronicsCallClient, IDisposable
    {
        /// <summary>
        /// Used both to register the session and to filter call events. Events from any other
        /// source are dropped, so the two uses must match.
        /// </summary>
        private const string APP_NAME = "BRIVOLIA SOFTPHONE";
        private readonly InstanceCounter<PlantronicsClient> _instanceCounter = new InstanceCounter<PlantronicsClient>();
        private readonly COMSessionManager _sessionManager;
        private readonly COMSession _session;
        private readonly COMCallCommand _callCommand;
        private readonly ILogger _logger;
        /// <summary>
        /// Shared through Publish().RefCount(), so the device-state handler is attached on the
        /// first subscription and removed when the last subscription ends.
        /// </summary>
        public IObservable<IPlantronicsHeadset> ActiveDeviceStream;

        private PlantronicsClient(COMSessionManager sessionManager, COMSession session, COMCallCommand callCommand, ILoggerFactory loggerFactory, IAsserts asserts)
        {
            _sessionManager = sessionManager;
            _session = session;
            _callCommand = callCommand;

            var sessionManagerEvents = _sessionManager;
            _logger = loggerFactory.Get<PlantronicsClient>();

            // Shared the same way. The onCallStateChanged handler is attached only while at least
            // one subscriber exists, and all subscribers see the same events.
            CallEventStream = Observable.FromEvent<ICOMCallEvents_onCallStateChangedEventHandler, COMCallEventArgs>(
                                        argsAction => argsAction.Invoke,
                                        x =>
                                        {
                                            asserts.AssertMainThread();
                                            _session.onCallStateChanged += x;
                                        },
                                        x =>
                                        {
                                            // Removal goes through TryRemoveComHandler, so a COM
                                            // failure while unsubscribing is logged instead of
                                            // thrown.
                                            PlantronicsExtensions.TryRemoveComHandler(() => _session.onCallStateChanged -= x,
                                                            e => _logger.Error(e, "Remove handler on onCallStateChanged failed"),
                                                            asserts.AssertMainThread);
                                        })
                                        .Where(call => call.CallSource == APP_NAME)
                                        .Select(call => new PlantronicsCallEvent(call.CallState, call.call.Id))
                                        .Publish()
                                        .RefCount();


            // Each device-state event becomes a unit tick, and StartWith adds one tick on
            // subscription so the active device is read at once. Each tick maps through SwitchMap
            // to a headset stream built from GetActiveDevice. That stream emits null when reading
            // the device fails, which is why the logging below checks for null.
            ActiveDeviceStream = Observable.FromEvent<ICOMSessionManagerEvents_onDeviceStateChangedEventHandler, COMStateDeviceEventArgs>(
                argsAction => argsAction.Invoke,
                x =>
                {
                    asserts.AssertMainThread();
                    sessionManagerEvents.onDeviceStateChanged += x;
                },
                x =>
                {
                    PlantronicsExtensions.TryRemoveComHandler(() => sessionManagerEvents.onDeviceStateChanged -= x,
                                                          e => _logger.Error(e, "Remove handler on onDeviceStateChanged failed"),
                                                          asserts.AssertMainThread);
                })
                 .Do(x => _logger.Debug("device state changed State={Name}", x?.DeviceState))
                 .SelectUnit()
                 .StartWith(Unit.Default)
                 .SwitchMap(_ => PlantronicsHeadset.CreatePlantronicsHeadsetStream(() => _session.GetActiveDevice(), loggerFactory, asserts))
                 .Do(x =>
                              {
                                  if (x is not null)
                                      _logger.Debug("New plantronics device is connected Name={Name}", x?.Name);
                              })
                               .Publish()
                                .RefCount();

        }


        /// <summary>
        /// Every subscription creates its own session manager, registers, and emits one client
        /// without completing. The client itself is the returned disposable, so ending the
        /// subscription disposes it. If anything throws, OnError is raised, and the client is
        /// returned only if it was already built.
        /// </summary>
        public static IObservable<PlantronicsClient> CreateClientStream(ILoggerFactory loggerFactory, IAsserts asserts)
        {
            return Observable.Create<PlantronicsClient>(subscribe =>
            {
                COMSession? session = null;
                PlantronicsClient? client = null;
                try
                {
                    var sessionManager = new COMSessionManagerClass();
                    sessionManager.Register(APP_NAME, out session);

                    // GetCallCommand needs the session that Register filled in, so it must come
                    // after registration.
                    client = new PlantronicsClient(sessionManager, session, session.GetCallCommand(), loggerFactory, asserts);

                    subscribe.OnNext(client);
                }
                catch (Exception e)
                {
                    subscribe.OnError(e);
                }

                return client ?? Disposable.Empty;
            });
        }


        public IObservable<PlantronicsCallEvent> CallEventStream { get; }


        /// <summary>
        /// Each command builds a new COM call object holding only the id. The same id comes back as
        /// call.call.Id in CallEventStream, which lets events be matched to calls.
        /// </summary>
        public void DoIncomingCall(int callId, string contactName, string number)
        {
            _logger.Debug("IncomingCall, id={Id} name={Name} number={Number}", callId, contactName, number);
            COMCall call = new COMCallClass { Id = callId };
            COMContact plContact = new PlantronicsContact { Name = contactName, Phone = number };
            _callCommand.IncomingCall(call, plContact, CallRingTone.RingTone_Unknown, CallAudioRoute.AudioRoute_ToHeadset);
        }

        public void DoOutgoingCall(int callId, string contactName, string number)
        {
            _logger.Debug("OutgoingCall, id={Id} name={Name} number={Number}", callId, contactName, number);
            COMCall call = new COMCallClass { Id = callId };
            COMContact plContact = new PlantronicsContact { Name = contactName, Phone = number };
            _callCommand.OutgoingCall(call, plContact, CallAudioRoute.AudioRoute_ToHeadset);
        }

        public void DoAnswerCall(int callId)
        {
            _logger.Debug("AnsweredCall, id={Id}", callId);
            COMCall call = new COMCallClass { Id = callId };
            _callCommand.AnsweredCall(call);
        }

        public void DoHoldCall(int callId)
        {
            _logger.Debug("HoldCall, id={Id}", callId);
            COMCall call = new COMCallClass { Id = callId };
            _callCommand.HoldCall(call);
        }

        public void DoResumeCall(int callId)
        {
            _logger.Debug("ResumeCall, id={Id}", callId);
            COMCall call = new COMCallClass { Id = callId };
            _callCommand.ResumeCall(call);
        }

        public void DoTerminateCall(int callId)
        {
            _logger.Debug("TerminateCall, id={Id}", callId);
            COMCall call = new COMCallClass { Id = callId };
            _callCommand.TerminateCall(call);
        }


        public void Dispose()
        {
            try
            {
                // Unregister runs before the releases, while the session and manager references
                // are still usable.
                _sessionManager.Unregister(_session);
                Marshal.ReleaseComObject(_session);
                Marshal.ReleaseComObject(_sessionManager);
                Marshal.ReleaseComObject(_callCommand);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Plantronics Headset Dispose failed");
            }
            finally
            {
                // Placed in finally, so the counter is disposed even when unregistering or
                // releasing throws.
                _instanceCounter.Dispose();
            }
        }
    }
}
