/*
 * Exposes a phone system's local connections (calls) as reactive streams of app-level
 * LocConnection values, and turns call-control actions into requests sent through a profile's
 * session. Read paths get the profile's session and watch the connection list in its MyInfo
 * stream. Each raw connection goes through ConvertConsideringBridge, which may resolve a bridge
 * prefix, and then through the static Convert mapper. Write paths mostly wait for a connected
 * session (or an error), sometimes take one snapshot of parkings, MyInfo or system parameters,
 * send one request and map the reply to Unit. Overloads taking a LocConnection check its
 * capability flags first and return an empty stream when no action applies.
 */
using System;
using System.Linq;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer;
using _talraNo.Data.Extensions;
using _talraNo.Data.Messaging;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Telephony.Core;
using _talraNo.UI.ViewModels;
using MyPhone.Notifications;
using MyPhone.Notifications.Extensions;
using static _talraNo.Data.Util.RxExtensions;
using static _talraNo.Data.Util.DateTimeUtils;
using static _talraNo.Telephony.LocConnection.Capabilities;
using MyPhoneLocalConnection = MyPhone.Notifications.LocalConnection;
using LocalConnectionState = MyPhone.Notifications.LocalConnectionState;
using LocalConnectionConferenceType = MyPhone.Notifications.LocalConnectionConferenceType;
using static _talraNo.Data.Contacts.ContactsExtensions;

#nullable enable

namespace _talraNo.Telephony
{
	public class LocalConnectionServiceImpl : ILocalConnectionService
	{
		private readonly IMyPhoneManager _myPhoneMgr;
		private readonly IExtensionsService _extensionsService;
		private readonly INumberSanitizer _numberSanitizer;

		public LocalConnectionServiceImpl(IMyPhoneManager _myPhoneMgr, IExtensionsService _extensionsService, INumberSanitizer _numberSanitizer)
		{
			this._myPhoneMgr = _myPhoneMgr;
			this._extensionsService = _extensionsService;
			this._numberSanitizer = _numberSanitizer;
		}

		/// <summary>
		/// Matches the connection by SIP dialog id (see GetLcStream). Emits null while there is no
		/// session or no match. SwitchMap drops a pending bridge-prefix lookup when the matched
		/// connection changes, and DistinctUntilChanged suppresses repeats by LocConnection
		/// equality.
		/// </summary>
		public IObservable<LocConnection?> GetLocalConnection(string profileGuid, SipDialogId sipDialogId)
		{
			return GetLcStream(profileGuid, sipDialogId)
				.SwitchMap(lc => lc != null
					? ConvertConsideringBridge(profileGuid, lc)
					: Observable.Return<LocConnection?>(null))
				.DistinctUntilChanged()
				;
		}

		/// <summary>
		/// Unlike the dialog-id overload, this watches the session's LocalConnections collection by
		/// id and does no bridge-prefix resolution here. It emits null whenever there is no
		/// connected session.
		/// </summary>
		public IObservable<LocConnection?> GetLocalConnection(string profileGuid, int lcId)
		{
			return _myPhoneMgr.ConnectedSessionOrNullStream(profileGuid)
				.SwitchMap(session => session != null
					? session.State.LocalConnections.WatchNullable(lcId)
					: Observable.Return<LocConnection?>(null))
				;
		}

		public IObservable<LocConnection?> Convert(string profileGuid, MyPhoneLocalConnection lc)
		{
			return ConvertConsideringBridge(profileGuid, lc);
		}

		/// <summary>
		/// Sends the auto-answer request through the manager rather than an explicit
		/// connected-session stream; the reply content is discarded.
		/// </summary>
		public IObservable<Unit> AnswerCall(string profileGuid, int lcId)
		{
			return _myPhoneMgr.Request(profileGuid, new RequestAutoAnswerConnection { LocalConnectionId = lcId }.ToGm())
				.Select(_ => Unit.Default);
		}

		/// <summary>
		/// Emits an empty list when there is no session or when the connection list is null or
		/// empty. CombineLatest emits only after every converted connection has produced a value,
		/// so one slow bridge-prefix lookup holds back the whole list.
		/// </summary>
		public IObservable<ReadOnlyList<LocConnection>> GetLocalConnections(string profileGuid)
		{
			return _myPhoneMgr.GetSession(profileGuid)
				.SwitchMap(session =>
				{
					if (session == null)
					{
						return Observable.Return(ReadOnlyList<LocConnection>.Empty);
					}
					
					return session.State.MyInfoStream
						.Select(myInfo => myInfo.Connections?.Items)
						.DistinctUntilChanged()
						.SwitchMap(connections =>
						{
							if (connections == null || connections.IsEmpty())
							{
								return Observable.Return(ReadOnlyList<LocConnection>.Empty);
							}
						
							return connections.Select(lc => ConvertConsideringBridge(profileGuid, lc)).CombineLatest()
								.Select(a => a.ToReadOnlyList());
						});
				})
				.DistinctUntilChanged()
				;
		}

		/// <summary>
		/// A null rejectAction defaults to Terminate, which tells the server what to do if the call
		/// is still ringing.
		/// </summary>
		public IObservable<Unit> Drop(string profileGuid, int lcId, RejectAction? rejectAction)
		{
			return _myPhoneMgr.ConnectedSessionOrErrorStream(profileGuid)
				.SwitchMap(session =>
				{
					var req = new RequestDropCall
					{
						LocalConnectionId = lcId,
						IsLocal = false,
						ActionIfRinging = (rejectAction ?? RejectAction.Terminate).ToMyPhoneEnum()
					};
					
					return session.PerformRequest(req.ToGm())
						.Select(_ => Unit.Default);
				});
		}

		public IObservable<Unit> PickUp(string profileGuid, int lcId)
		{
			return _myPhoneMgr.ConnectedSessionOrErrorStream(profileGuid)
				.SwitchMap(session =>
				{
					var req = new RequestPickupCall
					{
						LocalConnectionId = lcId
					};
					return session.PerformRequest(req.ToGm())
						.Select(_ => Unit.Default);
				});
		}

		/// <summary>
		/// Uses pickup when the capability is set. An IVR or special-menu owner instead gets the
		/// call via Unpark, a transfer to the user's own number. Otherwise it returns an empty
		/// stream that completes without sending anything.
		/// </summary>
		public IObservable<Unit> PickUp(string profileGuid, LocConnection lc)
		{
			return lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.PickUp)
				? PickUp(profileGuid, lc.Id)
				: lc.Owner.Type is NumberType.IVR or NumberType.SpecialMenu
					? Unpark(profileGuid, lc.Id)
					: Observable.Empty<Unit>();
		}

		/// <summary>
		/// Reads one parkings snapshot and picks the first slot whose number starts with "SP" and
		/// whose waiting-call list exists and is empty. A null list does not count as free because
		/// of the == true comparison. With no such slot, the exception thrown inside the selector
		/// reaches subscribers as OnError; otherwise the call is transferred to the slot's number.
		/// </summary>
		public IObservable<Unit> Park(string profileGuid, int lcId)
		{
			return _myPhoneMgr.ConnectedSessionOrErrorStream(profileGuid)
				.SwitchMap(session => session.State.ParkingsStream.Take(1)
					.SwitchMap(parkings =>
					{
						var freeParking =
							parkings.Items.FirstOrDefault(parking => parking.Number.StartsWith("SP")
							                                         && parking.WaitingCalls?.Items?.IsEmpty() == true)
							?? throw new LocalizedException("t_NoAvailableParkingSlotsFound/Text", "No empty parkings");

						var req = new RequestTransferCall
						{
							LocalConnectionId = lcId,
							IsLocal = false,
							Destination = freeParking.Number
						};
							
						return session.PerformRequest(req.ToGm())
							.Select(_ => Unit.Default);
					}));
		}
		
		/// <summary>
		/// Takes back a parked call by transferring it to the user's own number, read once from
		/// MyInfo.
		/// </summary>
		public IObservable<Unit> Unpark(string profileGuid, int lcId)
		{
			return _myPhoneMgr.ConnectedSessionOrErrorStream(profileGuid)
				.SwitchMap(session => session.State.MyInfoStream.Take(1)
					.SwitchMap(myInfo =>
					{
						var req = new RequestTransferCall
						{
							LocalConnectionId = lcId,
							IsLocal = false,
							Destination = myInfo.Number
						};
						
						return session.PerformRequest(req.ToGm())
							.Select(_ => Unit.Default);
					}));
		}

		/// <summary>
		/// Gated on the Transfer capability. Starting an already-On recording, or stopping one that
		/// is not On, returns an empty stream without a request.
		/// </summary>
		public IObservable<Unit> ManageRecording(string profileGuid, LocConnection lc, bool start)
		{
			if (!lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Transfer))
				return Observable.Empty<Unit>();
			
			if (start && lc.RecStatus == LocConnection.RecordingStatus.On)
				return Observable.Empty<Unit>();
			
			if (!start && lc.RecStatus != LocConnection.RecordingStatus.On)
				return Observable.Empty<Unit>();
			
			return _myPhoneMgr.ConnectedSessionOrErrorStream(profileGuid)
				.SwitchMap(session => session.State.MyInfoStream.Take(1)
					.SwitchMap(myInfo =>
					{
						// Start from Off gives StartWithAnnouncement and start from Paused gives
						// Resume. Stop is only reached when the status is On, and it maps to
						// Pause, so the recording is paused rather than ended.
						var action = start
							? lc.RecStatus == LocConnection.RecordingStatus.Off
								? RecordingAction.StartWithAnnouncement
								: RecordingAction.Resume 
							: RecordingAction.Pause;
							
						// IsLocal is true only when the user's number equals the owner DN, and the
						// user's number also names the recording folder.
						var req = new RequestControlCallRecording
						{
							LocalConnectionId = lc.Id,
							IsLocal = myInfo.Number == lc.Owner.Dn,
							Folder = myInfo.Number,
							RecAction = action
						};
							
						return session.PerformRequest(req.ToGm())
							.Select(_ => Unit.Default);
					}));
		}

		/// <summary>
		/// Moves the other party of LcId1 into LcId2. DeviceContact is set only when non-empty, so
		/// an empty string leaves the request field unset.
		/// </summary>
		public IObservable<Unit> Join(string profileGuid, int LcId1, int LcId2, string deviceContact)
		{
			var req = new RequestJoinCalls
			{
				MovePartyOfLocalConnectionId = LcId1,
				ReplaceLocalConnectionIdWithMovedParty = LcId2
			};

			if (deviceContact.IsNotEmpty())
			{
				req.DeviceContact = deviceContact;
			}
			
			return _myPhoneMgr.Request(profileGuid, req.ToGm())
				.Select(_ => Unit.Default);
		}

		public IObservable<Unit> MonitorQuality(string profileGuid, int lcId)
		{
			// Asks the server for a call report on this connection; only completion matters to the
			// caller, as the reply is discarded.
			var req = new RequestCallReport { ActiveConnection = lcId };
			return _myPhoneMgr.Request(profileGuid, req.ToGm())
				.Select(_ => Unit.Default);
		}

		public IObservable<Unit> BargeIn(string profileGuid, int lcId, BargeInMode mode)
		{
			return _myPhoneMgr.ConnectedSessionOrErrorStream(profileGuid)
				.SwitchMap(session =>
				{
					// Mode goes through ToMyPhoneEnum, the same mapping style Drop uses for the
					// reject action.
					var req = new RequestBargeInCall
					{
						LocalConnectionId = lcId,
						Mode = mode.ToMyPhoneEnum()
					};
					
					return session.PerformRequest(req.ToGm())
						.Select(_ => Unit.Default);
				});
		}

		public IObservable<Unit> Divert(string profileGuid, int lcId, string destination, bool voicemail)
		{
			// ReplacePlus is itself a stream, and each number it emits triggers one divert
			// request. The voicemail choice goes to the server as the Vmail flag, whereas Transfer
			// prefixes a dial code instead.
			return _numberSanitizer.ReplacePlus(destination)
				.SwitchMap(number =>
				{
					var req = new RequestDivertCall
					{
						IsLocal = false,
						LocalConnectionId = lcId,
						Destination = number,
						Vmail = voicemail
					};
					
					return _myPhoneMgr.Request(profileGuid, req.ToGm())
						.Select(_ => Unit.Default);
				});
		}

		public IObservable<Unit> Divert(string profileGuid, LocConnection lc, string destination, bool isVoicemail)
		{
			// Divert capability gives a direct divert. An IVR or special-menu owner goes through
			// the Transfer overload, which still needs the Transfer capability or yields nothing.
			// A pickup-capable call whose originator is a queue is diverted even without the
			// Divert capability; anything else yields an empty stream.
			return lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Divert)
				? Divert(profileGuid, lc.Id, destination, isVoicemail)
				: lc.Owner.Type is NumberType.IVR or NumberType.SpecialMenu
					? Transfer(profileGuid, lc, destination, isVoicemail)
					: lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.PickUp) && lc.Originator?.Type == NumberType.Queue
						? Divert(profileGuid, lc.Id, destination, isVoicemail)
						: Observable.Empty<Unit>();
		}

		/// <summary>
		/// For voicemail, the system's VmailDialCode is prepended to the sanitized number. With a
		/// dial code "X" and number "101", the destination is "X101"; without voicemail it stays
		/// "101".
		/// </summary>
		public IObservable<Unit> Transfer(string profileGuid, int lcId, string destination, bool isVoicemail)
		{
			return _myPhoneMgr.ConnectedSessionOrErrorStream(profileGuid)
				.SwitchMap(session =>
				{
					return session.State.SystemParametersStream.Take(1)
						.SwitchMap(sysParams =>
						{
							return _numberSanitizer.ReplacePlus(destination)
								.SwitchMap(number =>
								{
									var req = new RequestTransferCall
									{
										IsLocal = false,
										LocalConnectionId = lcId,
										Destination = isVoicemail ? sysParams.VmailDialCode + number : number
									};

									return session.PerformRequest(req.ToGm())
										.Select(_ => Unit.Default);
								});
						});
				});
		}

		public IObservable<Unit> Transfer(string profileGuid, LocConnection lc, string destination, bool isVoicemail)
		{
			return lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Transfer) 
				? Transfer(profileGuid, lc.Id, destination, isVoicemail) 
				: Observable.Empty<Unit>();
		}

		/// <summary>
		/// Builds the match key as CallId + "0" + FromTag; CallId "abc" and FromTag "xyz" give
		/// "abc0xyz", compared with each connection's SIPDialogID. It emits null for no session, a
		/// null list or no match. Each DistinctUntilChanged cuts repeats of the same list or the
		/// same matched connection.
		/// </summary>
		private IObservable<MyPhoneLocalConnection?> GetLcStream(string profileGuid, SipDialogId sipDialogId)
		{
			var myPhoneSipDialogId = sipDialogId.CallId + "0" + sipDialogId.FromTag;
			return _myPhoneMgr.GetSession(profileGuid)
				.SwitchMap(session =>
				{
					if (session == null)
					{
						return Observable.Return<MyPhoneLocalConnection?>(null);
					}
					
					return session.State.MyInfoStream
						.Select(myInfo => myInfo.Connections?.Items)
						.DistinctUntilChanged()
						.Select(locConnections =>
						{
							var lc = locConnections?.FirstOrDefault(lc => lc.SIPDialogID == myPhoneSipDialogId);
							if (lc is null)
								return null;
							return lc;
						})
						.DistinctUntilChanged();
				})
				.DistinctUntilChanged()
				;
		}

		/// <summary>
		/// Only an external-line other party with a non-empty DN gets a bridge-prefix lookup; every
		/// other connection maps once with a null prefix. Each prefix value emitted yields a fresh
		/// LocConnection.
		/// </summary>
		private IObservable<LocConnection?> ConvertConsideringBridge(string profileGuid, MyPhoneLocalConnection lc)
		{
			return (lc.OtherPartyType == MyPhone.Notifications.DnType.ExternalLine && lc.OtherPartyDn.IsNotEmpty()
					? _extensionsService.ResolveBridgePrefix(profileGuid, lc.OtherPartyDn)
					: Observable.Return<string?>(null))
				.Select(bridgePrefix => Convert(lc, bridgePrefix))
				;
		}

		/// <summary>
		/// Display names equal to the caller ID are blanked, so the two fields never hold the same
		/// text. The bridge prefix is prepended only to the other party's caller ID: prefix "9"
		/// with caller ID "5551234" gives "95551234", while its DN stays unchanged.
		/// </summary>
		internal static LocConnection? Convert(MyPhoneLocalConnection lc, string? otherPartyBridgePrefix)
		{
			var owner = new LocConnection.Party(
				callerId: lc.OwnerCallerId,
				displayName: lc.OwnerDisplayName == lc.OwnerCallerId ? string.Empty : lc.OwnerDisplayName,
				type: lc.OwnerType.ToNumberType(),
				dn: lc.OwnerDn);

			var other = new LocConnection.Party(
				callerId: otherPartyBridgePrefix == null ? lc.OtherPartyCallerId : otherPartyBridgePrefix + lc.OtherPartyCallerId,
				displayName: lc.OtherPartyCallerId == lc.OtherPartyDisplayName ? string.Empty : lc.OtherPartyDisplayName,
				type: lc.OtherPartyType.ToNumberType(),
				dn: lc.OtherPartyDn);

			LocConnection.Party? originator = null;
			// An originator exists only when its DN, name or type is non-default; its caller ID is
			// taken from its DN.
			if (lc.OriginatorDn.IsNotEmpty() || lc.OriginatorName.IsNotEmpty() || lc.OriginatorType != default)
			{
				originator = new LocConnection.Party(
					dn: lc.OriginatorDn,
					displayName: lc.OriginatorDn == lc.OriginatorName ? string.Empty : lc.OriginatorName,
					type: lc.OriginatorType.ToNumberType(),
					callerId: lc.OriginatorDn
				);
			}

			LocConnection.Conference? conference = null;
			if (lc.ConferenceType != LocalConnectionConferenceType.LCCTNotAConference)
			{
				var id = lc.ConferenceStateID;
				conference = new LocConnection.Conference(lc.ConferenceName, lc.ConferenceOwner, Convert(lc.ConferenceType), id);
			}

			// isIncoming is null when the raw message did not carry the field
			// (ShouldSerializeIsIncoming false). A missing start time becomes default(DateTime),
			// while a missing answer time stays null.
			return new LocConnection(
				id: lc.Id,
				callId: lc.CallId,
				legId: lc.LegId,
				isIncoming: lc.ShouldSerializeIsIncoming() ? lc.IsIncoming : null,
				isSlaBreach: lc.SLABreach,
				status: Convert(lc.State),
				owner: owner,
				other: other,
				originator: originator,
				CapabilitiesSet: Convert(lc.CallCapabilitiesMask),
				RecStatus: Convert(lc.Recording, lc.RecordingPaused),
				Conference: conference,
				CrmUrl: lc.CrmContactUrl.ToUri(UriKind.Absolute),
				CallStartDateTime: lc.StartedAt?.ToDateTime() ?? default,
				CallAnswerDateTime: lc.AnsweredAt?.ToDateTime()
			);
		}

		/// <summary>
		/// Not recording maps to Off whatever the pause flag; recording and paused maps to Paused,
		/// and recording alone maps to On.
		/// </summary>
		private static LocConnection.RecordingStatus Convert(bool recording, bool recordingPaused)
		{
			return recording ? (recordingPaused ? LocConnection.RecordingStatus.Paused : LocConnection.RecordingStatus.On) : LocConnection.RecordingStatus.Off;
		}

		/// <summary>
		/// An unknown type throws. Because Convert runs inside Select in ConvertConsideringBridge,
		/// that exception reaches stream subscribers as OnError.
		/// </summary>
		private static ConferenceCategory Convert(LocalConnectionConferenceType conferenceType)
		{
			return conferenceType switch
			{
				LocalConnectionConferenceType.LCCTNotAConference => ConferenceCategory.NotAConference,
				LocalConnectionConferenceType.LCCTAdHocPublic => ConferenceCategory.AdHocPublic,
				LocalConnectionConferenceType.LCCTAdHocPrivate => ConferenceCategory.AdHocPrivate,
				LocalConnectionConferenceType.LCCTScheduled => ConferenceCategory.Scheduled,
				_ => throw new ArgumentOutOfRangeException(nameof(conferenceType), conferenceType, "Unknown converence type")
			};
		}

		/// <summary>
		/// Unmapped states throw in the same way, ending the connection stream with an error rather
		/// than producing a default status.
		/// </summary>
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
		/// The raw mask is cast straight onto the Capabilities flags without validation, so bits
		/// with no named flag pass through unchanged.
		/// </summary>
		private static LocConnection.Capabilities Convert(int callCapabilitiesMask)
		{
			return (LocConnection.Capabilities) callCapabilitiesMask;
		}
	}
}
