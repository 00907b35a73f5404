/*
 * Exposes a profile's local connections (call legs) as observable streams and sends call-control
 * requests against them. Read paths take the session's MyInfo connection list or its
 * AllConnections set and map each notification object into a LocConnection record through the
 * static Convert overloads, with DistinctUntilChanged dropping repeated emissions. Action paths
 * build a request message, wrap it with ToGm, send it through the manager's Request or a connected
 * session's PerformRequest, and map the reply to Unit. Overloads that take a LocConnection check
 * its capability mask and owner type first, and return an empty observable when no action fits.
 * Session lookups go through SwitchMap, so a newer session emission cancels work started on the
 * previous one.
 */
#nullable enable
using _talraNo.Data.Contacts;
using _talraNo.Data.Conferences;
using _talraNo.Data.Dialer;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Data.Util.DynamicDataExt;
using _talraNo.Telephony.Core;
using Destructurama.Attributed;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace _talraNo.Telephony;

public class LocalConnectionServiceImpl : ILocalConnectionService
{
    /// <summary>
    /// Supplies per-profile session streams and the request channel used by the read and action
    /// methods.
    /// </summary>
    readonly IMyPhoneManager _myPhoneMgr;
    /// <summary>
    /// Only Divert and Transfer use it; whatever number ReplacePlus emits is what gets sent as the
    /// destination.
    /// </summary>
    readonly INumberSanitizer _numberSanitizer;

    public LocalConnectionServiceImpl(IMyPhoneManager _myPhoneMgr, INumberSanitizer _numberSanitizer)
    {
        this._myPhoneMgr = _myPhoneMgr;
        this._numberSanitizer = _numberSanitizer;
    }

    /// <summary>
    /// Emits the converted connection whose SIP dialog matches, or null while there is no session
    /// or no match; the lookup key is built in GetLcStream.
    /// </summary>
    public IObservable<LocConnection?> GetLocalConnection(string profileGuid, SipDialogId sipDialogId)
    {
        return GetLcStream(profileGuid, sipDialogId)
            .Select(lc => lc is not null ? Convert(lc) : null)
            .DistinctUntilChanged();
    }

    /// <summary>
    /// Unlike the MyInfo-based lookups, this watches session.State.AllConnections by numeric id and
    /// emits a single null whenever the connected-session stream reports no session.
    /// </summary>
    public IObservable<LocConnection?> GetLocalConnection(string profileGuid, int lcId)
    {
        return _myPhoneMgr
            .ConnectedSessionOrNullStream(profileGuid)
            .SwitchMap(session => session is not null ? session.State.AllConnections.WatchNullable(lcId) : Observable.Return<LocConnection?>(null));
    }

    /// <summary>
    /// Field-by-field mapping of a notification connection; an unknown conference type or state
    /// makes this throw ArgumentOutOfRangeException, which becomes OnError in any Rx Select that
    /// calls it.
    /// </summary>
    internal static LocConnection Convert(MyPhone.Notifications.LocalConnection lc)
    {
        var owner = new LocConnection.Party(lc.OwnerDisplayName, lc.OwnerCallerId, lc.OwnerType.ToNumberType(), lc.OwnerDn);
        var otherParty = new LocConnection.Party(lc.OtherPartyDisplayName, lc.OtherPartyCallerId, lc.OtherPartyType.ToNumberType(), lc.OtherPartyDn);
        LocConnection.Party? originator = null;
        // An originator is created only if at least one of its DN, name or type is set, so a
        // connection with none of them has a null Originator.
        if (lc.OriginatorDn.IsNotEmpty() || lc.OriginatorName.IsNotEmpty() || lc.OriginatorType != MyPhone.Notifications.DnType.None)
        {
            originator = new LocConnection.Party(lc.OriginatorName, lc.OriginatorDn, lc.OriginatorType.ToNumberType(), lc.OriginatorDn);
        }

        LocConnection.Conference? conference = null;
        // Conference details are attached only for a conference type other than
        // LCCTNotAConference; the id comes from ConferenceStateID.
        if (lc.ConferenceType != LocalConnectionConferenceType.LCCTNotAConference)
        {
            var conferenceId = new ConferenceId(lc.ConferenceStateID);
            conference = new LocConnection.Conference(lc.ConferenceName, lc.ConferenceOwner, Convert(lc.ConferenceType), conferenceId);
        }

        SipDialog? sipDialog = null;
        // Both the pickup info and the other party's caller ID must be non-empty; the other
        // party's display name may be empty.
        if (!string.IsNullOrEmpty(lc.SIPPickupInfo) && !string.IsNullOrEmpty(lc.SIPOtherPartyCID))
        {
            sipDialog = new SipDialog(
                lc.SIPPickupInfo,
                lc.SIPOtherPartyCID,
                lc.SIPOtherPartyCN
            );
        }

        // IsIncoming is null when ShouldSerializeIsIncoming reports the field as not set, so
        // "unknown" stays distinct from false. A missing StartedAt becomes default(DateTime),
        // while a missing AnsweredAt becomes null.
        return new LocConnection(
            Id: lc.Id,
            CallId: lc.CallId,
            LegId: lc.LegId,
            IsIncoming: lc.ShouldSerializeIsIncoming() ? lc.IsIncoming : null,
            IsBreached: lc.SLABreach,
            ConnectionStatus: Convert(lc.State),
            Owner: owner,
            Other: otherParty,
            Originator: originator,
            CapabilitiesSet: Convert(lc.CallCapabilitiesMask),
            RecStatus: Convert(lc.Recording, lc.RecordingPaused),
            Conf: conference,
            CrmUrl: lc.CrmContactUrl.ToUri(UriKind.Absolute),
            Screening: lc.CallScreening,
            StartedAt: lc.StartedAt != null ? (lc.StartedAt?.ToDateTime() ?? default) : default(System.DateTime),
            AnsweredAt: lc.AnsweredAt != null ? lc.AnsweredAt?.ToDateTime() ?? default : (System.DateTime?)null,
            SipDialog: sipDialog
        );
    }

    /// <summary>
    /// A connection that is not recording is Off even if the paused flag is set; recording and
    /// paused gives Paused, recording alone gives On.
    /// </summary>
    private static LocConnection.RecordingStatus Convert(bool recording, bool recordingPaused)
    {
        if (!recording)
        {
            return LocConnection.RecordingStatus.Off;
        }

        return recordingPaused ? LocConnection.RecordingStatus.Paused : LocConnection.RecordingStatus.On;
    }

    private static ConferenceCategory Convert(LocalConnectionConferenceType conferenceType)
    {
        return conferenceType switch
        {
            LocalConnectionConferenceType.LCCTNotAConference => ConferenceCategory.NotAConference,
            LocalConnectionConferenceType.LCCTAdHocPublic => ConferenceCategory.AdHocPublic,
            LocalConnectionConferenceType.LCCTAdHocPrivate => ConferenceCategory.AdHocPrivate,
            LocalConnectionConferenceType.LCCTScheduled => ConferenceCategory.Scheduled,
            _ => throw new ArgumentOutOfRangeException(nameof(conferenceType), conferenceType, "Unknown conference type")
        };
    }

    private static LocConnection.Status Convert(LocalConnectionState state)
    {
        return state switch
        {
            LocalConnectionState.UnknownState => LocConnection.Status.Unknown,
            LocalConnectionState.Ringing => LocConnection.Status.Ringing,
            LocalConnectionState.Dialing => LocConnection.Status.Dialing,
            LocalConnectionState.Connected => LocConnection.Status.Connected,
            LocalConnectionState.WaitingForNewParty => LocConnection.Status.WaitingForNewParty,
            LocalConnectionState.TryingToTransfer => LocConnection.Status.TryingToTransfer,
            _ => throw new ArgumentOutOfRangeException(nameof(state), state, "Unknown local connection state")
        };
    }

    /// <summary>
    /// Plain cast of the raw mask to the flags enum; bits with no named member are kept unchanged,
    /// and IsSet checks below test single bits of it.
    /// </summary>
    private static LocConnection.Capabilities Convert(int callCapabilitiesMask)
    {
        return (LocConnection.Capabilities)callCapabilitiesMask;
    }

    /// <summary>
    /// Goes straight through the manager's Request with no connected-session stream, unlike Drop or
    /// PickUp.
    /// </summary>
    public IObservable<Unit> AnswerCall(string profileGuid, int lcId)
    {
        return _myPhoneMgr.Request(profileGuid, new RequestAutoAnswerConnection { LocalConnectionId = lcId }.ToGm()).Select(_ => Unit.Default);
    }

    /// <summary>
    /// A null session or a null or empty connection list yields the shared empty list. Conversion
    /// runs again only when the item collection itself changes.
    /// </summary>
    public IObservable<ReadOnlyList<LocConnection>> GetLocalConnections(string profileGuid)
    {
        return _myPhoneMgr.GetSession(profileGuid).SwitchMap(session =>
            {
                if (session is null)
                {
                    return Observable.Return(ReadOnlyList<LocConnection>.Empty);
                }

                return session
                    .State.MyInfoStream.Select(myInfo => myInfo.Connections?.Items)
                    .DistinctUntilChanged()
                    .Select(connections =>
                    {
                        if (connections is null || connections.IsEmpty())
                        {
                            return ReadOnlyList<LocConnection>.Empty;
                        }

                        return connections.Select(lc => Convert(lc)).ToReadOnlyList();
                    });
            })
            .DistinctUntilChanged();
    }

    /// <summary>
    /// A null rejectAction falls back to Terminate, which is then sent as the action to take if the
    /// call is still ringing.
    /// </summary>
    public IObservable<Unit> Drop(string profileGuid, int lcId, RejectAction? rejectAction)
    {
        return _myPhoneMgr
            .ConnectedSessionOrErrorStream(profileGuid)!
            .SwitchMap(session =>
            {
                var request = new RequestDropCall
                {
                    LocalConnectionId = lcId,
                    IsLocal = false,
                    ActionIfRinging = (rejectAction ?? RejectAction.Terminate).ToMyPhoneEnum(),
                }.ToGm();
                return session!.PerformRequest(request).Select(_ => Unit.Default);
            });
    }

    public IObservable<Unit> PickUp(string profileGuid, int lcId)
    {
        return _myPhoneMgr
            .ConnectedSessionOrErrorStream(profileGuid)!
            .SwitchMap(session =>
            {
                var request = new RequestPickupCall { LocalConnectionId = lcId };
                return session!.PerformRequest(request.ToGm()).Select(_ => Unit.Default);
            });
    }

    /// <summary>
    /// Tries in order: a direct pickup when the PickUp capability bit is set, then Unpark for an
    /// IVR or special-menu owner. Otherwise it returns an observable that completes at once without
    /// emitting or failing.
    /// </summary>
    public IObservable<Unit> PickUp(string profileGuid, LocConnection lc)
    {
        if (lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.PickUp))
        {
            return PickUp(profileGuid, lc.Id);
        }

        if (lc.Owner.Type is NumberType.IVR or NumberType.SpecialMenu)
        {
            return Unpark(profileGuid, lc.Id);
        }

        return Observable.Empty<Unit>();
    }

    /// <summary>
    /// Reads one snapshot of the parkings. It chooses the first whose number starts with "SP" and
    /// whose waiting-call list exists and is empty, then transfers the call to that number.
    /// </summary>
    public IObservable<Unit> Park(string profileGuid, int lcId)
    {
        return _myPhoneMgr
            .ConnectedSessionOrErrorStream(profileGuid)!
            .SwitchMap(session =>
            {
                return session.State.ParkingsStream.Take(1).SwitchMap(parkings =>
                {
                    // A null WaitingCalls or Items compares as not true, so such a slot is
                    // skipped. When no slot qualifies, the throw inside the SwitchMap selector
                    // reaches the caller as OnError.
                    var emptyParking = (parkings.Items.FirstOrDefault(parking => parking.Number.StartsWith("SP") && parking.WaitingCalls?.Items?.IsEmpty() == true))
                                       ?? throw new LocalizedException("t_NoAvailableParkingSlotsFound/Text", "No empty parkings");
                    var request = new RequestTransferCall { LocalConnectionId = lcId, IsLocal = false, Destination = emptyParking.Number };
                    return session.PerformRequest(request.ToGm()).Select(_ => Unit.Default);
                });
            });
    }

    /// <summary>
    /// Transfers the connection to the user's own number, taken from the first MyInfo snapshot.
    /// </summary>
    public IObservable<Unit> Unpark(string profileGuid, int lcId)
    {
        return _myPhoneMgr
            .ConnectedSessionOrErrorStream(profileGuid)!
            .SwitchMap(session =>
            {
                return session.State.MyInfoStream.Take(1)
                    .SwitchMap(myInfo =>
                    {
                        var request = new RequestTransferCall { LocalConnectionId = lcId, IsLocal = false, Destination = myInfo.Number };
                        return session.PerformRequest(request.ToGm()).Select(_ => Unit.Default);
                    });
            });
    }

    /// <summary>
    /// The gate checks the Transfer bit, not a recording bit. Start is skipped when recording is
    /// already On. Stop is skipped unless it is On, so stopping a paused recording sends nothing.
    /// </summary>
    public IObservable<Unit> ManageRecording(string profileGuid, LocConnection lc, bool start)
    {
        bool hasCapability = lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Transfer);

        if (!hasCapability)
        {
            return Observable.Empty<Unit>();
        }

        if (start && lc.RecStatus == LocConnection.RecordingStatus.On)
        {
            return Observable.Empty<Unit>();
        }

        if (!start && lc.RecStatus != LocConnection.RecordingStatus.On)
        {
            return Observable.Empty<Unit>();
        }

        return _myPhoneMgr
            .ConnectedSessionOrErrorStream(profileGuid)!
            .SwitchMap(session => session.State.MyInfoStream.Take(1)
                .SwitchMap(myInfo =>
                {
                    // Starting from Off sends Start and starting from Paused sends Resume; a stop
                    // request always sends Pause.
                    var action = start
                        ? (lc.RecStatus == LocConnection.RecordingStatus.Off ? RecordingAction.Start : RecordingAction.Resume)
                        : RecordingAction.Pause;

                    var request = new RequestControlCallRecording
                    {
                        LocalConnectionId = lc.Id,
                        IsLocal = myInfo.Number == lc.Owner.Dn,
                        Folder = myInfo.Number,
                        RecAction = action
                    };

                    return session.PerformRequest(request.ToGm()).Select(_ => Unit.Default);
                }));
    }

    /// <summary>
    /// Moves the party of LcId1 into the connection LcId2. An empty deviceContact leaves the
    /// request's DeviceContact unset rather than setting it to an empty string.
    /// </summary>
    public IObservable<Unit> Join(string profileGuid, int LcId1, int LcId2, string deviceContact)
    {
        var request = new RequestJoinCalls
        {
            MovePartyOfLocalConnectionId = LcId1,
            ReplaceLocalConnectionIdWithMovedParty = LcId2
        };
        if (deviceContact.IsNotEmpty())
        {
            request.DeviceContact = deviceContact;
        }

        return _myPhoneMgr
            .Request(profileGuid, request.ToGm())
            .Select(_ => Unit.Default);
    }

    public IObservable<Unit> MonitorQuality(string profileGuid, int lcId)
    {
        var request = new RequestCallReport { ActiveConnection = lcId };
        return _myPhoneMgr.Request(profileGuid, request.ToGm()).Select(_ => Unit.Default);
    }

    public IObservable<Unit> BargeIn(string profileGuid, int lcId, BargeInMode mode)
    {
        return _myPhoneMgr
            .ConnectedSessionOrErrorStream(profileGuid)!
            .SwitchMap(session =>
            {
                var request = new RequestBargeInCall { LocalConnectionId = lcId, Mode = mode.ToMyPhoneEnum() };
                return session.PerformRequest(request.ToGm()).Select(_ => Unit.Default);
            });
    }

    /// <summary>
    /// The voicemail flag is passed through as Vmail. Transfer handles voicemail differently, by
    /// prefixing the dial code.
    /// </summary>
    public IObservable<Unit> Divert(string profileGuid, int lcId, string destination, bool voicemail)
    {
        return _numberSanitizer.ReplacePlus(destination).SwitchMap(number =>
            {
                var request = new RequestDivertCall
                {
                    IsLocal = false,
                    LocalConnectionId = lcId,
                    Destination = number,
                    Vmail = voicemail
                };
                return _myPhoneMgr.Request(profileGuid, request.ToGm()).Select(_ => Unit.Default);
            })
            ;
    }

    /// <summary>
    /// Checked in order: a Divert capability diverts directly. An IVR or special-menu owner goes to
    /// Transfer, which still needs the Transfer bit. A PickUp capability with a Queue originator
    /// also diverts. Otherwise it returns an empty observable.
    /// </summary>
    public IObservable<Unit> Divert(string profileGuid, LocConnection lc, string destination, bool isVoicemail)
    {
        if (lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Divert))
        {
            return Divert(profileGuid, lc.Id, destination, isVoicemail);
        }

        if (lc.Owner.Type is NumberType.IVR or NumberType.SpecialMenu)
        {
            return Transfer(profileGuid, lc, destination, isVoicemail);
        }

        if (lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.PickUp) && lc.Originator?.Type == NumberType.Queue)
        {
            return Divert(profileGuid, lc.Id, destination, isVoicemail);
        }

        return Observable.Empty<Unit>();
    }

    /// <summary>
    /// Reads one system-parameters snapshot before sanitizing the destination.
    /// </summary>
    public IObservable<Unit> Transfer(string profileGuid, int lcId, string destination, bool isVoicemail)
    {
        return _myPhoneMgr.ConnectedSessionOrErrorStream(profileGuid)!.SwitchMap(session =>
        {
            return session.State.SystemParametersStream.Take(1).SwitchMap(sysParams =>
            {
                return _numberSanitizer.ReplacePlus(destination).SwitchMap(number =>
                    {
                        // For voicemail the destination is the dial code followed by the number,
                        // so a code D and number 205 give "D205"; otherwise the sanitized number
                        // is sent unchanged.
                        var request = new RequestTransferCall
                        {
                            IsLocal = false,
                            LocalConnectionId = lcId,
                            Destination = isVoicemail ? sysParams.VmailDialCode + number : number
                        };

                        return session.PerformRequest(request.ToGm()).Select(_ => Unit.Default);
                    })
                    ;
            });
        });
    }

    /// <summary>
    /// Returns an empty observable unless the Transfer capability bit is set.
    /// </summary>
    public IObservable<Unit> Transfer(string profileGuid, LocConnection lc, string destination, bool isVoicemail)
    {
        return lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Transfer)
            ? Transfer(profileGuid, lc.Id, destination, isVoicemail)
            : Observable.Empty<Unit>();
    }

    private IObservable<MyPhone.Notifications.LocalConnection?> GetLcStream(string profileGuid, SipDialogId sipDialogId)
    {
        // The key joins CallId, a literal "0" and FromTag; CallId "abc" with FromTag "xyz" gives
        // "abc0xyz". This is compared with each connection's SIPDialogID.
        string myPhoneSipDialogId = sipDialogId.CallId + "0" + sipDialogId.FromTag;
        return _myPhoneMgr
            .GetSession(profileGuid)
            .SwitchMap(session =>
            {
                if (session is null)
                {
                    // Without a session a single null is emitted, so subscribers see "no
                    // connection" instead of waiting.
                    return Observable.Return(default(MyPhone.Notifications.LocalConnection));
                }

                var result =
                    session
                        .State.MyInfoStream
                        .Select(myInfo => myInfo.Connections?.Items)
                        .DistinctUntilChanged()
                        .Select(locConnections =>
                        {
                            // When several connections share the key, the first in list order
                            // wins; a null list yields null.
                            return locConnections?.FirstOrDefault(lc => lc.SIPDialogID == myPhoneSipDialogId);
                        })
                        .DistinctUntilChanged();
                return result;
            })
            .DistinctUntilChanged();
    }
}
