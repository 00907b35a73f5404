/*
 * Turns phone-system connection data into a live list of calls for one profile, keyed to the
 * device the user has selected. CreateMyCallsStream subscribes to the connected session, the
 * selected device and the core SIP calls, and combines them into update events. A Scan folds each
 * update into the previous MyCalls through HandleCalls, which matches existing calls to
 * connections, clones replaced calls as hidden entries and appends new ones. GetDeviceCalls
 * projects the visible results into LcDevice lists. MyCall objects are mutable and carried from
 * one fold step to the next, so each step edits the previous snapshot's instances.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Dialer;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Telephony.Core;
using MyPhone.Notifications;
using Serilog;
using ILoggerFactory = _talraNo.Data.Util.ILoggerFactory;

namespace _talraNo.Telephony.Phones {
    public class RemoteCallsSourceImpl : IRemoteCallsSource {
        private IMyPhoneManager _myPhoneMgr;
        private ICore _core;
        private IPhoneDeviceSelector _phoneDeviceSelector;
        private readonly Serilog.ILogger _logger;

        public RemoteCallsSourceImpl(IMyPhoneManager _myPhoneMgr, ICore _core, ILoggerFactory _loggerFactory, IPhoneDeviceSelector _phoneDeviceSelector) {
            this._myPhoneMgr = _myPhoneMgr;
            this._core = _core;
            this._phoneDeviceSelector = _phoneDeviceSelector;
            _logger = _loggerFactory.Get<RemoteCallsSourceImpl>();
        }

        /// <summary>
        /// Hidden calls (clones kept for replaced calls) are left out. Distinct and
        /// DistinctUntilChanged rely on the equality of LcDevice and ReadOnlyList to drop duplicate
        /// entries and repeated identical lists.
        /// </summary>
        public IObservable<ReadOnlyList<LcDevice>> GetDeviceCalls(string profileGuid) {
            return CreateMyCallsStream(profileGuid)
                .Select(myCalls => myCalls.Calls
                    .Where(myCall => !myCall.IsHidden)
                    .Select(myCall => new LcDevice(myCall.LcId, myCall.CorrelationId, myCall.DeviceContact))
                    .Distinct()
                    .ToReadOnlyList()
                )
                .DistinctUntilChanged();
        }

        /// <summary>
        /// A null profile yields a single empty snapshot instead of touching the session manager.
        /// </summary>
        private IObservable<MyCalls> CreateMyCallsStream(string? profileGuid) {
            if (profileGuid == null) {
                return Observable.Return(MyCalls.Empty);
            }

            // Emits the first item flagged IsSelected, or null when none is flagged, and only when
            // that device changes.
            var selectedDeviceStream = _phoneDeviceSelector.ItemsStream
                .Select(items => items.FirstOrDefault(dev => dev.IsSelected)?.Device)
                .DistinctUntilChanged();

            // SwitchMap drops the previous session's inner streams when the session changes, so
            // the fold restarts from an empty MyCalls for each new session.
            return _myPhoneMgr
                .ConnectedSessionOrNullStream(profileGuid)
                .SwitchMap(session => {
                    if (session == null) {
                        return Observable.Return(MyCalls.Empty);
                    }

                    // A missing Connections collection is treated as an empty list, so a
                    // disconnect-like state removes every connection rather than stalling the
                    // stream.
                    var lcStream = session.State.MyInfoStream
                        .Select(myInfo => (IEnumerable<LocalConnection>)myInfo.Connections?.Items ?? ReadOnlyList<LocalConnection>.Empty)
                        .DistinctUntilChanged();
                    
                    var callsStream = _core.GetCallsStream()
                        .SwitchMap(calls => {
                            // An empty core call list is answered directly with an empty list
                            // instead of being passed to CombineLatest.
                            if (calls.IsEmpty) {
                                return Observable.Return(ReadOnlyList<SipCall>.Empty);
                            }
                            // CombineLatest waits until every call's info stream has emitted once,
                            // then republishes the whole list whenever any one changes.
                            return calls.Select(
                                    call => call.GetCallInfoStream()
                                        .Select(info => new SipCall(call.Id, info.Direction, info.SipDialogId))
                                        .DistinctUntilChanged()
                                )
                                .CombineLatest()
                                .Select(x => x.ToReadOnlyList());
                        })
                        .DistinctUntilChanged();

                    // ToAddRemStream keyed by connection Id supplies both the current items and
                    // the ones removed since the last emission. The three sources must each emit
                    // once before the first update reaches the fold.
                    return lcStream
                        .ToAddRemStream(lc => lc.Id)
                        .CombineLatest(selectedDeviceStream, callsStream, (RxExtensions.AddRemChange<LocalConnection> x, PhoneDevice? y, ReadOnlyList<SipCall> z) => new IEvent.DataUpdate(x.Items, y, z, x.Removed))
                        .Scan(
                            new MyCalls(ImmutableList<MyCall>.Empty, false),
                            (myCalls, upd) => upd is IEvent.DataUpdate(var lcs, var device, var sipCalls, var removed)
                                ? HandleCalls(myCalls, lcs, device, sipCalls, removed)
                                : myCalls
                        );
                });
        }
        private MyCalls HandleCalls(MyCalls myCalls, ReadOnlyList<LocalConnection> lcs, PhoneDevice? selectedDevice, ReadOnlyList<SipCall> sipCalls, ReadOnlyList<LocalConnection> deletedConnections) {
            // When no device is selected the calls are handled as softphone calls.
            var belongsToSoftphone = selectedDevice?.IsSelf ?? true;
            // ToDictionary throws if two connections share an Id. Entries are removed from idToLc
            // as they are claimed, so whatever remains at the end is unclaimed.
            var idToLc = lcs.ToDictionary(lc => lc.Id);
            var callIdToSipDialogIds = lcs.GroupBy(lc => lc.CallId).ToDictionary(grp => grp.Key, grp => grp.Select(lc => lc.SIPDialogID).ToList());
            var unUpdatedCalls = new Dictionary<int, MyCall>();
            var updatedCalls = myCalls.Calls
                .SelectNotNull(myCall => {
                    // A trying call accumulates the Ids of removed connections. Once it stops
                    // trying, the list is emptied on the next update.
                    if (myCall.IsTrying) {
                        foreach (var lc in deletedConnections) {
                            myCall.DeletedConnections.Add(lc.Id);
                        }
                    }
                    else {
                        myCall.DeletedConnections.Clear();
                    }
                    // Softphone calls with a SIP dialog are matched by dialog id. Otherwise the
                    // call is matched by its stored connection Id, and a call whose connection has
                    // vanished is dropped (null is filtered out below).
                    if (belongsToSoftphone && myCall.SipDialogId != null) {
                        var lc = idToLc.Values.FirstOrDefault(x => x.SIPDialogID == myCall.SipDialogId.MyPhoneDialogId);
                        if (lc != null) {
                            UpdateMyCall(myCall, lc);
                            unUpdatedCalls.Remove(myCall.MyCallId);
                            idToLc.Remove(myCall.LcId);
                        } else {
                            unUpdatedCalls.Add(myCall.MyCallId, myCall);
                        }
                    } else {
                        // Example: previous calls hold LcId 5 and lcs has Ids 5 and 7. The call
                        // keeps connection 5, 5 leaves idToLc, and 7 stays behind as a candidate
                        // for a new call.
                        if (!idToLc.TryGetValue(myCall.LcId, out var lc)) return null;
                        idToLc.Remove(lc.Id);
                        UpdateMyCall(myCall, lc);
                    }
                    return myCall;
                })
                .Where(x => x != null)
                .ToList();
            
            // Only the first trying call is examined. For the softphone it stops trying once it
            // has a SIP dialog; for another device it stops once its connection appears in the
            // current list.
            if (belongsToSoftphone) {
                var tryingCall = updatedCalls.FirstOrDefault(call => call.IsTrying);
                if (tryingCall?.SipDialogId != null) {
                    tryingCall.IsTrying = false;
                }
            } else {
                var tryingCall = updatedCalls.FirstOrDefault(call => call.IsTrying);
                if (tryingCall != null) {
                    foreach (var lc in lcs) {
                        if (lc.Id == tryingCall.LcId) {
                            tryingCall.IsTrying = false;
                            unUpdatedCalls.AddOrReplace(tryingCall.MyCallId, tryingCall);
                        }
                    }
                }
            }

            var hiddenLcIds = new List<int>();
            // Unclaimed connections that replace an existing call (same CallId and LegId) move
            // that call onto the new connection. A hidden clone keeps the old identity with a
            // fresh MyCallId. CopyFrom shares the DeletedConnections list instance between the
            // two.
            foreach (var lc in idToLc.Values) {
                if (!lc.ShouldSerializeReplacesCall()) continue;
                if (!lc.ShouldSerializeReplacesCall()) continue;
                var replacedCall = updatedCalls.FirstOrDefault(myCall => myCall.CallId == lc.ReplacesCall && myCall.LegId == lc.ReplacesLeg);
                if (replacedCall == null) continue;
                var hiddenCall = new MyCall(belongsToSoftphone, GetCorrelationId(lc));
                hiddenCall.CopyFrom(replacedCall);
                hiddenCall.IsHidden = true;
                hiddenCall.IsReplaced = true;
                updatedCalls.Add(hiddenCall);
                UpdateMyCall(replacedCall, lc);
                hiddenLcIds.Add(lc.Id);
            }
            hiddenLcIds
                .ForEach(lcId => idToLc.Remove(lcId));

            // Any previous call absent from this update and not marked replaced is passed to
            // Terminate.
            var updatedCallsMap = updatedCalls.ToDictionary(myCall => myCall.MyCallId);
            myCalls.Calls.ForEach(myCall => {
                if (!updatedCallsMap.ContainsKey(myCall.MyCallId) && !myCall.IsReplaced) {
                    Terminate(myCall);
                }
            });

            // with softphone as a device, isTrying call will not associate with updatedCalls
            // when call is transfered to a new device before an answer is received
            
            var hasIsTrying = updatedCalls.None(myCall => myCall.IsTrying);
            var listOfNew = new List<MyCall>();
            if (hasIsTrying) {
                // For another device, a connection must match the selected device's contact. For
                // the softphone, any connection qualifies when nothing is selected, else the
                // contacts must match.
                listOfNew = idToLc.Values
                    .Where(lc => !belongsToSoftphone ? (selectedDevice != null && lc.DeviceContact == selectedDevice.Contact) : selectedDevice == null || lc.DeviceContact == selectedDevice.Contact)
                    .SelectNotNull(initialLc => {
                        // Connections already recorded as a ReplacingConnectionId of a previous
                        // call are not turned into new calls.
                        if (myCalls.Calls.Any(myCall => myCall.ReplacingConnectionId == initialLc.Id)) {
                            return null;
                        }
                        var call = new MyCall(belongsToSoftphone, GetCorrelationId(initialLc));
                        UpdateMyCall(call, initialLc);
                        OnNewCall(call);
                        return call;
                    })
                    .ToList();
            }
            
            var callsWithoutSipDialogId = sipCalls
                .SelectNotNull(sipCall => {
                    // A core SIP call becomes a new call when an unclaimed connection carries its
                    // dialog id and no previous call's dialog id already contains that
                    // connection's dialog id.
                    var lc = idToLc.Values.FirstOrDefault(lc => lc.SIPDialogID == sipCall.DialogId?.MyPhoneDialogId && myCalls.Calls.None(call => call.SipDialogId?.MyPhoneDialogId?.Contains(lc.SIPDialogID) ?? false));
                    if (lc == null) return null;
                    var call = new MyCall(belongsToSoftphone, GetCorrelationId(lc));
                    UpdateMyCall(call, lc);
                    OnNewCall(call);
                    return call;
                })
                .ToList();

            _logger.Verbose("New {NewCalls}, unassociated {UnassociatedCalls}, updated {UpdatedCalls}",
                listOfNew.Count, callsWithoutSipDialogId.Count, updatedCalls.Count);

            listOfNew.AddRange(callsWithoutSipDialogId);
            
            // HasNewCalls is taken from whether the new and unassociated lists together are empty,
            // before the updated calls are appended.
            var hasNewCalls = listOfNew.IsEmpty();
            listOfNew.AddRange(updatedCalls);
            
            // New calls come first, then updated ones. With a device selected, only calls whose
            // DeviceContact equals its contact survive.
            return myCalls with {
                Calls = listOfNew
                    .Where(d => selectedDevice == null || d.DeviceContact == selectedDevice.Contact)
                    .ToImmutableList(),
                HasNewCalls = hasNewCalls
            };
        }

        /// <summary>
        /// Calls are correlated by the other party's number and caller id from the connection.
        /// </summary>
        static CorrelationId GetCorrelationId(LocalConnection lc) => new(lc.OtherPartyDn, lc.OtherPartyCallerId);

        /// <summary>
        /// Copies the connection's identifiers onto the call. SipDialogId (the typed one) is not
        /// touched here.
        /// </summary>
        private static void UpdateMyCall(MyCall myCall, LocalConnection lc) {
            myCall.MyPhoneSipDialogId = lc.SIPDialogID;
            myCall.LcId = lc.Id;
            myCall.CallId = lc.CallId;
            myCall.LegId = lc.LegId;
            myCall.DeviceContact = lc.DeviceContact;
        }

        private static void Terminate(MyCall call) {
        }

        private static void OnNewCall(MyCall call) {
        }
        
        /// <summary>
        /// Transfer defaults to null and is never assigned in this class.
        /// </summary>
        private sealed record MyCalls(ImmutableList<MyCall> Calls, bool HasNewCalls, object? Transfer = null) {
            public static readonly MyCalls Empty = new(ImmutableList<MyCall>.Empty, false);
        }

        private interface IEvent {
            public sealed record DataUpdate(ReadOnlyList<LocalConnection> Lcs, PhoneDevice? Device, ReadOnlyList<SipCall> SipCalls, ReadOnlyList<LocalConnection> RemovedLc) : IEvent;
        }
        
        private sealed record SipCall(string Id, Direction Direction, SipDialogId DialogId);

        private sealed class MyCall {
            /// <summary>
            /// Shared counter across all instances, so MyCallId values keep increasing for the
            /// process lifetime, starting at 1.
            /// </summary>
            private static int _myCallId;

            public MyCall(bool belongsToSoftphone, CorrelationId correlationId) {
                BelongsToSoftphone = belongsToSoftphone;
                MyCallId = _myCallId = _myCallId + 1;
                // Minus one marks identifiers not yet taken from a connection.
                LcId = -1;
                CallId = -1;
                LegId = -1;
                MyPhoneSipDialogId = string.Empty;
                DeletedConnections = new List<int>();
                DeviceContact = string.Empty;
                CorrelationId = correlationId;
            }

            public bool BelongsToSoftphone { get; }
            public int MyCallId { get; }

            public int LcId { get; set; }
            public int CallId { get; set; }
            public int LegId { get; set; }
            public bool IsTrying { get; set; }
            public SipDialogId? SipDialogId { get; set; }
            public string MyPhoneSipDialogId { get; set; }
            public List<int> DeletedConnections { get; private set; }
            public bool IsHidden { get; set; }

            public bool IsReplaced { get; set; }
            public int ReplacingConnectionId { get; set; }
            
            public string DeviceContact { get; set; }
            
            public CorrelationId CorrelationId { get; }

            /// <summary>
            /// Copies everything except MyCallId, BelongsToSoftphone, CorrelationId and the hidden
            /// and replaced flags, which the caller sets for the clone.
            /// </summary>
            public void CopyFrom(MyCall replacedCall) {
                LcId = replacedCall.LcId;
                CallId = replacedCall.CallId;
                LegId = replacedCall.LegId;
                IsTrying = replacedCall.IsTrying;
                SipDialogId = replacedCall.SipDialogId;
                MyPhoneSipDialogId = replacedCall.MyPhoneSipDialogId;
                DeletedConnections = replacedCall.DeletedConnections;
                DeviceContact = replacedCall.DeviceContact;
            }
        }
    }
}
