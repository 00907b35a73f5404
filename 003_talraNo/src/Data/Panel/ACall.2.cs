/*
 * ACall turns one group of local connections that share a call key into a single display item and,
 * on request, into the list of actions the user may take on that call. The constructor subscribes
 * to the group's cache. Each snapshot of connections passes through Convert, which picks one
 * connection to represent the call. ConvertToItem then resolves the owner and other party names
 * and builds an ActiveCallInfoItem, and the latest item is replayed to subscribers of DataStream.
 * GetCallActions is separate: it takes one reading of the session's own-number info and parkings,
 * requests access rights for every cached connection, and GetActions maps the returned capability
 * masks to actions.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using _talraNo.Data;
using _talraNo.Data.Contacts;
using _talraNo.Data.Network;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Panel;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using DynamicData;
using MyPhone;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using ReactiveUI;
using GmExtensions = MyPhone.Notifications.Extensions.GmExtensions;

namespace _talraNo.Data.Panel {
    public sealed class ACall : ReactiveObject, IDisposable {
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly ILocalizationService _localizationService;
        private readonly IAsserts _asserts;
        private readonly LcResolveService _lcResolveService;
        private readonly CompositeDisposable _subscriptions = new();
        /// <summary>
        /// The group's cache of (id, connection) pairs. DataStream follows its changes, while
        /// GetCallActions reads its current Items snapshot each time it is called.
        /// </summary>
        private readonly IObservableCache<(string Id, LocConnection Lc), int> _connections;

        /// <summary>
        /// Written by every Convert pass and read when an item is built, so the item reflects the
        /// most recent snapshot's queue flags.
        /// </summary>
        private bool _isQueueCall;
        private string _queueName = string.Empty;
        /// <summary>
        /// Last resolved party and its name for each side, compared with == so a repeated snapshot
        /// with an equal party reuses the name instead of resolving it again.
        /// </summary>
        private LocConnection.Party? _resolvedOwnerParty;
        private string _resolvedOwnerName = string.Empty;
        private LocConnection.Party? _resolvedOtherParty;
        private string _resolvedOtherName = string.Empty;

        public ACall(string profileGuid, LcResolveService lcResolveService, ILocalizationService localizationService,
            ISchedulerProvider schedulerProvider, IAsserts asserts,
            IGroup<(string Id, LocConnection Lc), int, string?> lcGroupped) {
            _schedulerProvider = schedulerProvider;
            _lcResolveService = lcResolveService;
            _localizationService = localizationService;
            _asserts = asserts;
            ProfileGuid = profileGuid;
            Id = lcGroupped.Key;
            _connections = lcGroupped.Cache;

            // Transform drops the tuple key, and ToCollection emits the whole connection set on
            // every change. SwitchMap drops a pending name resolution when a newer set arrives, so
            // an older item cannot follow a newer one. WhereNotNull removes the null results of
            // empty or unshowable sets, so DataStream only carries real items.
            var sharedCallData = lcGroupped.Cache
                .Connect()
                .Transform(idLc => idLc.Item2)
                .ToCollection()
                .SwitchMap(lcs => {
                    return Convert(lcs)
                        .WhereNotNull();
                })
                .Replay(1);
            // Connecting here starts the pipeline at construction, before anyone subscribes, so
            // Replay(1) already holds the latest item for late subscribers. Adding it to
            // _subscriptions lets Dispose stop it.
            sharedCallData.Connect().DisposeWith(_subscriptions);
            DataStream = sharedCallData;
        }

        public string Id { get; }

        public string ProfileGuid { get; }

        public IObservable<ActiveCallInfoItem?> DataStream { get; }

        /// <summary>
        /// Builds a prefix placed before the shown party name, for example name "Sales" with dn
        /// "800" gives "Sales 800: ", and an empty dn gives "Sales: ".
        /// </summary>
        private static string FormatOriginator(string name, string dn) {
            return name + (dn.IsNotEmpty() ? " " + dn : string.Empty) + ": ";
        }

        /// <summary>
        /// Clear disposes the replay connection, so DataStream stops receiving updates from the
        /// cache.
        /// </summary>
        public void Dispose() {
            _subscriptions.Clear();
        }

        /// <summary>
        /// Produces the grouping key whose value becomes Id. For example, a ringing leg of call 42
        /// that came from a queue and whose owner dn is "101" gets "42+101", while other legs of
        /// that call share "42".
        /// </summary>
        public static string GetId(LocConnection lc) {
            // queue call ringing scenario - displaying each queue call separately
            if (lc.Originator?.Type == NumberType.Queue &&
                lc.ConnectionStatus == LocConnection.Status.Ringing) {
                return $"{lc.CallId}+{lc.Owner.Dn}";
            }

            return lc.CallId.ToString();
        }

        /// <summary>
        /// Returns null, which the caller filters out, when nothing should be shown. Otherwise it
        /// returns the single item for the chosen representative connection.
        /// </summary>
        private IObservable<ActiveCallInfoItem?> Convert(IReadOnlyCollection<LocConnection> connections) {
            if (connections.IsEmpty())
                return Observable.Return<ActiveCallInfoItem?>(null);

            // Each connection overwrites the queue flag and name, so the last one in collection
            // order decides them. A queue originator wins over a queue owner; for example,
            // originator dn "800" named "Support" gives "800 Support". When no connection is a
            // queue call, _queueName keeps its earlier value.
            foreach (var lc in connections) {
                var isQueueCall_ = lc.Originator?.Type == NumberType.Queue;
                _isQueueCall = lc.Owner.Type == NumberType.Queue || isQueueCall_;
                if (lc.Originator is not null && isQueueCall_) {
                    _queueName = $"{lc.Originator.Dn} {lc.Originator.Name}";
                }
                else if (_isQueueCall) {
                    _queueName = $"{lc.Owner.Dn} {lc.Owner.Name}";
                }
            }

            // single connection for outgoing and incoming connected calls and rejected calls
            if (connections.Count == 1) {
                var lc = connections.First();
                return lc.IsIncoming is null
                    ? Observable.Return<ActiveCallInfoItem?>(null)
                    : ConvertToItem(lc, lc.IsIncoming.Value, connections);
            }

            // Only legs that are neither Idle nor TryingToTransfer count. Ordering by LegId makes
            // the lowest leg the first candidate.
            var ringing = connections
                .Where(lc => lc.ConnectionStatus is not (LocConnection.Status.Idle or
                    LocConnection.Status.TryingToTransfer))
                .OrderBy(lc => lc.LegId)
                .ToList();

            if (ringing.IsEmpty())
                return Observable.Return<ActiveCallInfoItem?>(null);

            // If the lowest active leg is not ringing it is shown as is, with its owner as the
            // source.
            var firstConnection = ringing.First();
            if (firstConnection.ConnectionStatus != LocConnection.Status.Ringing) {
                return ConvertToItem(firstConnection, false /*dummy*/, connections);
            }

            // we never show ringing external call branch
            var connected = ringing.FirstOrDefault(lc => lc.ConnectionStatus == LocConnection.Status.Connected);
            // With no connected leg, the lowest ringing leg is shown with the other party as
            // caller.
            if (connected is null) // ringing
            {
                return ConvertToItem(firstConnection, true, connections);
            }

            // connected and ringing legs to the same phones, there is no way we can get call id atm
            return ConvertToItem(connected, false, connections);
        }

        private record ResolvedLc(string Id, string Owner, string Other, LocConnection Lc);

        /// <summary>
        /// Idle connections give no item. Zip pairs the owner name with the other name in emission
        /// order, so an item is built once both sides have produced a name.
        /// </summary>
        private IObservable<ActiveCallInfoItem?> ConvertToItem(LocConnection lc, bool callerIsOtherParty,
            IReadOnlyCollection<LocConnection> connections) {
            if (lc.ConnectionStatus == LocConnection.Status.Idle)
                return Observable.Return<ActiveCallInfoItem?>(null);

            _asserts.AssertSingleThread();
            return ResolveOwner(lc.Owner)
                .Zip(ResolveOther(lc.Other), (ownerPresentation, otherPresentation) => {
                    string src, dst;
                    NumberType fromType, toType;

                    // callerIsOtherParty swaps source and destination. When it is true, the other
                    // party becomes Src and the owner, with any ring group prefix, becomes Dst.
                    if (callerIsOtherParty) {
                        src = otherPresentation;
                        fromType = lc.Other.Type;
                        dst = GetOriginator(lc, connections) + ownerPresentation;
                        toType = lc.Owner.Type;
                    }
                    else {
                        src = ownerPresentation;
                        fromType = lc.Owner.Type;
                        dst = GetOriginator(lc, connections) + otherPresentation;
                        toType = lc.Other.Type;
                    }

                    // A breach only counts when the destination is a queue, but then any
                    // connection in the group being breached is enough.
                    var breached = toType == NumberType.Queue && connections.Any(q => q.IsBreached);
                    // The answer time is preferred, so a connected call shows time since answer,
                    // and an unanswered one shows time since it started.
                    var startedAt = lc.AnsweredAt ?? lc.StartedAt;
                    // Details are localization keys turned into text and joined with ", ". For
                    // example, an external caller waiting in a queue gives the texts for
                    // "t_ExternalCall/Text" and "t_WaitingInQueue/Text".
                    var details = GetCallDetails(fromType, toType, lc.Originator?.Type ?? NumberType.None,
                            lc.ConnectionStatus, breached)
                        .Select(_localizationService.GetString)
                        .JoinToString(", ");
                    var state = GetState(lc.ConnectionStatus, toType == NumberType.Queue, breached,
                        connections.Count == 1);
                    _asserts.AssertSingleThread();
                    return new ActiveCallInfoItem(Id: Id, ProfileGuid: ProfileGuid, Src: src, Dst: dst,
                        IsQueue: _isQueueCall, QueueNumber: _queueName, StartedAt: startedAt, Details: details,
                        State: state, Breached: breached);
                });
        }

        /// <summary>
        /// An empty cache gives one null result. Take(1) on both session streams makes the Zip emit
        /// a single tuple, so one snapshot of own number, recording permission and parking access
        /// serves the whole request.
        /// </summary>
        public IObservable<ActiveCallActions> GetCallActions(IMyPhoneSession session, ISchedulerProvider schedulerProvider,
            bool pickUpMe) {
            _asserts.AssertSingleThread();
            if (_connections.Count == 0)
                return Observable.Return<ActiveCallActions>(null!);

            var sharedParkings = session.State.ParkingsStream
                .Take(1);

            var sharedMyInfo = session.State.MyInfoStream.Take(1);

            return sharedMyInfo
                .Zip(sharedParkings, (myInfo, parkings) => (
                    myInfo.Number,
                    myInfo.AllowControlOwnRecordings,
                    HasParkingAccess: parkings?.Items?.IsNotEmpty() ?? false))
                .ObserveOn(schedulerProvider.Single)
                .SwitchMap(data => {
                    // One access-rights request is sent per cached connection, and its reply mask
                    // is copied onto a new connection value with `with`. Zip over these streams
                    // waits until every request has answered, then emits the connections in the
                    // original order for GetActions.
                    var capabilitiesFetched = _connections.Items.Select(lcid => {
                            var rally = new RequestConnectionAccessRights {
                                LocalConnectionId = lcid.Item2.Id
                            };

                            return session.PerformRequest(rally.ToGm())
                                .ObserveOn(schedulerProvider.Single)
                                .Select(gm => {
                                    return lcid.Item2 with {
                                        CapabilitiesSet =
                                            (LocConnection.Capabilities)gm.ConnectionCapabilityMask.ConnectionCapabilities
                                    };
                                });
                        })
                        .Zip()
                        .Select(lcs => {
                            return GetActions(lcs, data.Number, data.HasParkingAccess, data.AllowControlOwnRecordings, pickUpMe);
                        });
                    return capabilitiesFetched;
                });
        }

        /// <summary>
        /// Single actions are bound to the first connection that qualifies, through ??= or null
        /// checks. List actions such as park, transfer and whisper get one entry per qualifying
        /// connection.
        /// </summary>
        private ActiveCallActions GetActions(IEnumerable<LocConnection> connections, string myNumber,
            bool hasParkingAccess, bool canControlOwnRec, bool pickUpMe) {
            ActiveCallAction? pickUpAction = null;
            ActiveCallAction? divertAction = null;
            List<ActiveCallAction>? parkActions = null;
            ActiveCallAction? unparkAction = null;
            List<ActiveCallAction>? transferActions = null;
            ActiveCallAction? reportAction = null;
            ActiveCallAction? dropAction = null;
            List<ActiveCallAction>? whisperActions = null;
            ActiveCallAction? bargeInAction = null;
            ActiveCallAction? listenAction = null;
            ActiveCallAction? recordAction = null;
            ActiveCallAction? stopRecordAction = null;

            bool available;
            foreach (var lc in connections) {
                // Such a connection adds no action at all, including report and drop.
                if (lc.CapabilitiesSet == LocConnection.Capabilities.NoAccess)
                    continue; // just not fetched

                // A leg counts as pickable if it has the PickUp capability, or if its owner is an
                // IVR or special menu and it can be transferred.
                available = lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.PickUp) ||
                            ((lc.Owner.Type == NumberType.IVR || lc.Owner.Type == NumberType.SpecialMenu) &&
                             lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Transfer));
                if (available) {
                    // Pick-up is offered for calls where neither party is the user's own number,
                    // unless pickUpMe allows that as well.
                    if (((lc.Other.Dn != myNumber && lc.Owner.Dn != myNumber) || pickUpMe) && pickUpAction is null) {
                        pickUpAction = new ActiveCallAction(ProfileGuid, _localizationService.GetString("t_PickUp/Text"), lc);
                    }

                    if (((lc.Owner.Type == NumberType.IVR || lc.Owner.Type == NumberType.SpecialMenu) &&
                         lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Transfer)) ||
                        lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Divert)) {
                        if (divertAction is null) {
                            divertAction = new(ProfileGuid, _localizationService.GetString("t_Divert/Text"), lc);
                        }
                    }

                    // A call held by an IVR or special menu can be parked, and the menu text names
                    // the other party.
                    if (lc.Owner.Type == NumberType.IVR || lc.Owner.Type == NumberType.SpecialMenu) {
                        parkActions ??= new List<ActiveCallAction>();
                        var title = FormatMenuItemText("t_Park/Text", lc.Other);
                        parkActions.Add(new ActiveCallAction(ProfileGuid, title, lc));
                    }
                }
                else if (lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Transfer) &&
                         lc.Other.Type != NumberType.SpecialMenu) {
                    // A parked call whose owner is a parking slot offers unpark, plus a transfer
                    // entry titled with the other party.
                    if (hasParkingAccess && lc.Owner.Type == NumberType.Parking) {
                        unparkAction ??= new(ProfileGuid, _localizationService.GetString("t_Unpark/Text"), lc);
                        transferActions ??= new List<ActiveCallAction>();
                        var title = FormatMenuItemText("t_Transfer/Text", lc.Other);
                        transferActions.Add(new ActiveCallAction(ProfileGuid, title, lc));
                    }
                    else if (lc.Other.Type is not (NumberType.IVR or NumberType.Parking)) {
                        transferActions ??= new List<ActiveCallAction>();
                        var title = FormatMenuItemText("t_Transfer/Text", lc.Other);
                        transferActions.Add(new ActiveCallAction(ProfileGuid, title, lc));
                        
                        if (hasParkingAccess && lc.Other.Dn != myNumber) {
                            parkActions ??= new List<ActiveCallAction>();
                            var title2 = FormatMenuItemText("t_Park/Text", lc.Other);
                            parkActions.Add(new ActiveCallAction(ProfileGuid, title2, lc));
                        }
                    }
                }

                if (lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Quality) && reportAction is null) {
                    reportAction = new(ProfileGuid, _localizationService.GetString("t_RequestCallReport/Text"), lc);
                }

                if (lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Drop) && dropAction is null) {
                    dropAction = new(ProfileGuid, _localizationService.GetString("t_Drop/Text"), lc);
                }

                // BargeIn gives one whisper entry per connection, titled with the owner. Barge-in
                // and listen keep the first such connection.
                if (lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.BargeIn)) {
                    whisperActions ??= new List<ActiveCallAction>();
                    var title = FormatMenuItemText("t_WhisperTo/Text", lc.Owner);
                    whisperActions.Add(new ActiveCallAction(ProfileGuid, title, lc));

                    var title1 = _localizationService.GetString("t_BargeIn/Text");
                    bargeInAction ??= new(ProfileGuid, title1, lc);
                    var title2 = _localizationService.GetString("t_Listen/Text");
                    listenAction ??= new(ProfileGuid, title2, lc);
                }
            }

            // Recording actions are decided once per call from the transfer candidates. A transfer
            // entry whose owner is an IVR or parking slot prevents both record and stop.
            if (transferActions is not null) {
                var transferCalled = transferActions.Any(action
                    => action.Lc.Owner.Type is NumberType.IVR or NumberType.Parking);

                if (!transferCalled) {
                    // The transfer leg owned by the user is preferred, then the first one.
                    // Recording the user's own leg also requires canControlOwnRec.
                    var sorted = transferActions.FirstOrDefault(action => action.Lc.Owner.Dn == myNumber)?.Lc
                                 ?? transferActions.FirstOrDefault()?.Lc;
                    if (sorted is not null && (sorted.Owner.Dn != myNumber || canControlOwnRec)) {
                        // NoAccess or Paused offers Record, On offers StopRecording, and any other
                        // status offers neither.
                        if (sorted.RecStatus is LocConnection.RecordingStatus.NoAccess or LocConnection.RecordingStatus.Paused) {
                            recordAction ??= new(ProfileGuid, _localizationService.GetString("t_Record/Text"), sorted);
                        }
                        else if (sorted.RecStatus is LocConnection.RecordingStatus.On) {
                            stopRecordAction = stopRecordAction ?? new(ProfileGuid, _localizationService.GetString("t_StopRecording/Text"), sorted);
                        }
                    }
                }
            }
            
            // Lists are sorted by the party number shown in their titles, and missing lists become
            // empty lists rather than null.
            return new ActiveCallActions(pickUpAction, divertAction, dropAction, listenAction,
                whisperActions?.OrderBy(x => x.Lc.Owner.Number).ToReadOnlyList() ?? ReadOnlyList<ActiveCallAction>.Empty,
                bargeInAction, parkActions?.OrderBy(x => x.Lc.Other.Number).ToReadOnlyList() ?? ReadOnlyList<ActiveCallAction>.Empty,
                unparkAction,
                transferActions?.OrderBy(x => x.Lc.Other.Number).ToReadOnlyList() ?? ReadOnlyList<ActiveCallAction>.Empty,
                recordAction, stopRecordAction, reportAction);
        }

        /// <summary>
        /// Example: key text "Transfer" with name "Reception" and number "102" gives "Transfer
        /// Reception 102". An empty name or number leaves only the other part.
        /// </summary>
        private string FormatMenuItemText(string localizationKey, LocConnection.Party party) {
            var prefix = _localizationService.GetString(localizationKey);
            var name = party.Name.IsEmpty() ? party.Number :
                party.Number.IsEmpty() ? party.Name : party.Name + " " + party.Number;
            return prefix + " " + name;
        }

        /// <summary>
        /// Defer runs the cache check at subscription time, after earlier resolutions have stored
        /// their results. A hit returns the stored name at once. A miss resolves the party and
        /// stores party and name on the single scheduler.
        /// </summary>
        private IObservable<string> ResolveOwner(LocConnection.Party party) {
            return Observable.Defer(() => {
                if (_resolvedOwnerParty == party)
                    return Observable.Return(_resolvedOwnerName);

                return _lcResolveService.ResolveParty(ProfileGuid, party)
                    .ObserveOn(_schedulerProvider.Single)
                    .Do(resolved => {
                        _resolvedOwnerParty = party;
                        _resolvedOwnerName = resolved;
                    });
            });
        }

        /// <summary>
        /// Same as ResolveOwner but with its own cache, so a change on one side does not force the
        /// other side to be looked up again.
        /// </summary>
        private IObservable<string> ResolveOther(LocConnection.Party party) {
            return Observable.Defer(() => {
                if (_resolvedOtherParty == party)
                    return Observable.Return(_resolvedOtherName);

                return _lcResolveService.ResolveParty(ProfileGuid, party)
                    .ObserveOn(_schedulerProvider.Single)
                    .Do(resolved => {
                        _resolvedOtherParty = party;
                        _resolvedOtherName = resolved;
                    });
            });
        }

        /// <summary>
        /// Breach comes before queue waiting, which comes before the status switch. Dialing and
        /// Ringing only map with a single connection, so a Ringing leg among two connections gives
        /// UnknownState.
        /// </summary>
        private static ActiveCallState GetState(LocConnection.Status lcState, bool isWaitingInQueue, bool isBreached,
            bool singleConnection) {
            return isBreached
                ? ActiveCallState.Breached
                : isWaitingInQueue
                    ? ActiveCallState.WaitingInQueue
                    : lcState switch {
                        LocConnection.Status.Transfering or LocConnection.Status.WaitingForNewParty or LocConnection
                            .Status.CallHold => ActiveCallState.Connecting,
                        LocConnection.Status.Connected or LocConnection.Status.TryingToTransfer => ActiveCallState
                            .Connected,
                        LocConnection.Status.Dialing when singleConnection => ActiveCallState.Dialing,
                        LocConnection.Status.Ringing when singleConnection => ActiveCallState.Ringing,
                        _ => ActiveCallState.UnknownState
                    };
        }

        /// <summary>
        /// Returns keys, not texts. A queue destination adds either the breached or the waiting
        /// key. Otherwise, a ringing leg that came from a queue adds the connected-to-queue key.
        /// </summary>
        private static List<string> GetCallDetails(NumberType callerType, NumberType calleeType,
            NumberType originatorType, LocConnection.Status lcState, bool isBreached) {
            var details = new List<string>();
            if (callerType is NumberType.ExternalLine || calleeType is NumberType.ExternalLine) {
                details.Add("t_ExternalCall/Text");
            }

            if (calleeType == NumberType.IVR) {
                details.Add("t_IVR/Text");
            }

            if (calleeType == NumberType.Queue) {
                if (isBreached) {
                    details.Add("t_Breached/Text");
                }
                else {
                    details.Add("t_WaitingInQueue/Text");
                }
            }
            else if (originatorType == NumberType.Queue && lcState == LocConnection.Status.Ringing) {
                details.Add("t_ConnectedToQueue/Text");
            }

            if (calleeType == NumberType.Parking) {
                details.Add("t_Parked/Text");
            }

            return details;
        }

        /// <summary>
        /// A ringing leg that came from a ring group is prefixed with that group, for example
        /// "Sales 800: ". A dialing or waiting leg takes the prefix from a ringing leg in the same
        /// group that came from a ring group. In all other cases the prefix is empty.
        /// </summary>
        private static string GetOriginator(LocConnection lc, IReadOnlyCollection<LocConnection> connections) {
            if (lc.ConnectionStatus is LocConnection.Status.Ringing) {
                if (lc.Originator?.Type == NumberType.RingGroup) {
                    return FormatOriginator(lc.Originator.Name, lc.Originator.Dn);
                }
            }

            if (lc.ConnectionStatus is LocConnection.Status.Dialing or LocConnection.Status.WaitingForNewParty) {
                var queue = connections.FirstOrDefault(lc2 =>
                    lc2.ConnectionStatus is LocConnection.Status.Ringing && lc2.Originator?.Type == NumberType.RingGroup);
                if (queue?.Originator is not null) {
                    return FormatOriginator(queue.Originator.Name, queue.Originator.Dn);
                }
            }

            return string.Empty;
        }
    }
}
