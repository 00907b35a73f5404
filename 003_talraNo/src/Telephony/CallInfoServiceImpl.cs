/*
 * Turns live call data into observable streams for a call screen: the caller's identity, the time
 * the call became active, the result of merging two calls into a private conference, divert
 * requests and the set of call actions currently allowed. Each public method combines the call's
 * local-connection and call-state streams with per-profile session data from the phone manager,
 * then maps the result through private static helpers. Caller identity flows from contact
 * resolution through avatar loading into ToCallInfo, which picks one of four display shapes.
 * Operator choices such as SwitchMap, ConcatMap, Take(1) and Replay decide when earlier work is
 * cancelled, serialized or shared.
 */
using System.Reactive;
using System.Reactive.Linq;
using _talraNo.Data.Conferences;
using _talraNo.Data.Contacts;
using _talraNo.Data.Dialer;
using _talraNo.Data.Network.Downloads;
using _talraNo.Data.Network.MyPhone;
using _talraNo.Data.Util;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Merging;
using _talraNo.Telephony.Phones;
using MyPhone.Notifications;
using Contact = _talraNo.Data.Contacts.Contact;
using ContactType = _talraNo.Data.Contacts.ContactType;
using _talraNo.Utility;
using DateTime = System.DateTime;
using Serilog;

namespace _talraNo.Telephony;

internal sealed class CallInfoServiceImpl : ICallInfoService
{
	/// <summary>
	/// Collaborators set once by the constructor and never reassigned in this class; all streams
	/// are built lazily from them per call.
	/// </summary>
	private ILocalizationService localizationService;
	private IMyPhoneManager myPhoneManager;
	private IAvatarsRepository avatarsRepository;
	private IContactResolver contactResolver;
	private IConferenceService conferenceService;
	private ISchedulerProvider schedulerProvider;
	private ILocalConnectionService lcService;
	private IPhoneDeviceSelector phoneDeviceSelector;
	private ICallInfoRefresher callInfoRefresher;
	private INumberSanitizer numberSanitizer;

	public CallInfoServiceImpl(ILocalizationService _localizationService, IMyPhoneManager _myPhoneManager, IAvatarsRepository _avatarsRepository, IContactResolver _contactResolver, IConferenceService _conferenceService, ISchedulerProvider _schedulerProvider, ILocalConnectionService _lcService, IPhoneDeviceSelector _phoneDeviceSelector, ICallInfoRefresher _callInfoRefresher, INumberSanitizer _numberSanitizer)
	{
		localizationService = _localizationService;
		myPhoneManager = _myPhoneManager;
		avatarsRepository = _avatarsRepository;
		contactResolver = _contactResolver;
		conferenceService = _conferenceService;
		schedulerProvider = _schedulerProvider;
		lcService = _lcService;
		phoneDeviceSelector = _phoneDeviceSelector;
		callInfoRefresher = _callInfoRefresher;
		numberSanitizer = _numberSanitizer;
	}

	public IObservable<CallInfo> CreateCallInfoStream(string profileGuid, string callId, IObservable<LocConnection> lcStream, IObservable<CoreCallInfo?> coreInfoStream, ILogger logger)
	{
		var fistLastSettingStream = CreateFistLastSettingStream(profileGuid);
		var appendPrependSettingStream = CreateAppendPrependSettingStream(profileGuid);
		var myNumberStream = CreateMyNumberStream(profileGuid);
		var addedContactStream = callInfoRefresher.RefreshStream.Select(addedContact => addedContact.Contact)
			.StartWith((Contact?)null);
		// CombineLatest emits only after all six inputs have produced a value; the added-contact
		// stream starts with null so it never blocks. SwitchMap drops any in-flight resolution
		// when any input changes.
		var cid = Observable.CombineLatest(lcStream, coreInfoStream, myNumberStream, fistLastSettingStream, appendPrependSettingStream, addedContactStream, (lc, callInfo, myNumber, isFamilyNameFirst, preppendName, addedContact) => (lc, callInfo, myNumber, isFamilyNameFirst, preppendName, addedContact))
			.SwitchMap(lc2callInfo =>
			{
				var (lc, callInfo, myNumber, isFamilyNameFirst, preppendName, addedContact) = lc2callInfo;

				// An empty own number means no session info yet, because CreateMyNumberStream maps
				// a missing MyInfo to an empty string. With core info a bare unresolved entry is
				// shown; otherwise Never emits nothing until the inputs change.
				if ((lc == null && callInfo == null) || myNumber.IsEmpty())
				{
					if (callInfo != null)
					{
						return Observable.Return(new CallInfo(callInfo.Direction, callInfo.Number, false, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, false, null, false, false, false, null, null, null, null, null));
					}
					else
					{
						return Observable.Never<CallInfo>();
					}
				}

				// The local connection's remote party number takes priority over the core call
				// number; both missing yields an empty string.
				var numberToResolve = lc?.Other.Number ?? callInfo?.Number ?? string.Empty;
				var conferenceCall = lc?.Conf is null && numberToResolve.IsNotEmpty();
				// A contact just added through the refresher is kept as a fallback only when one
				// of its numbers matches the number being resolved after sanitizing.
				var resolveAddedContact = !string.IsNullOrEmpty(numberToResolve) && addedContact?.HasNumber(numberToResolve, numberSanitizer) == true ? addedContact : null;
				LcCallInfo? lcInfo = null;
				if (lc != null)
				{
					lcInfo = new LcCallInfo(lc.Other.Name, lc.Other.Number, lc.Id, lc.CallId, lc.Screening, lc.CrmUrl, lc.Other.Type == NumberType.ExternalLine);
				}

				Direction direction;
				if (callInfo is not null)
				{
					direction = callInfo.Direction;
				}
				else if (lc is not null)
				{
					direction = GetDirection(lc, myNumber);
				}
				else
				{
					// The early return above already handles both values being null, so this throw
					// guards a state the preceding checks exclude.
					throw new Exception("Illegal state of the call");
				}

				// The branch guarded by conferenceCall runs whenever no conference is attached to
				// the connection and there is a number to look up.
				if (conferenceCall)
				{
					// StartWith shows an unresolved entry at once. A failed lookup is logged and
					// becomes Failure, marked completed with no contact, so the avatar loader
					// returns no picture. Resolver results without a contact fall back to the
					// matching added contact.
					return contactResolver.ResolveNumber(profileGuid, numberToResolve, true, true, null)
						.Select(contact => new ResolutionResult(true, contact ?? resolveAddedContact))
						.StartWith(new ResolutionResult(false, null))
						.OnErrorReturnItem(ResolutionResult.Failure, e => logger.Error("Failed to resolve {Number}", numberToResolve))
						.SwitchMap(resolveResult => AvatarLoader(profileGuid, logger, resolveResult).Select(avatar => (resolveResult, avatar)))
						.Select(data => ToCallInfo(direction, callInfo, lcInfo, data.resolveResult.Completed, data.resolveResult.Contact, null, data.avatar.Item2, data.avatar.Item1,
							isFamilyNameFirst, preppendName))
						.DistinctUntilChanged();
				}
				else if (lc?.Conf is not null)
				{
					// Conference connections take their display name from the conference service
					// and carry the conference state id into ConfInfo.
					return conferenceService.GetName(profileGuid, lc.Conf)
						.Select(name =>
						{
							var confInfo = new ConfInfo(name, lc.Conf.ConferenceStateId);
							return ToCallInfo(direction, callInfo, lcInfo, true, null, confInfo, string.Empty, null, isFamilyNameFirst, preppendName);
						});
				}
				else
				{
					// With neither a number nor a conference there is nothing to resolve, so a
					// single entry marked resolved is returned.
					return Observable.Return(ToCallInfo(direction, callInfo, lcInfo, true, null, null, string.Empty, null, isFamilyNameFirst, preppendName));
				}
			});

		// Throttle emits a value only after 300 ms with no newer one. For example, an unresolved
		// entry followed 100 ms later by the resolved one reaches subscribers only as the resolved
		// one.
		var throttledCid = cid.DistinctUntilChanged().Throttle(TimeSpan.FromMilliseconds(300), schedulerProvider.Main);

		return throttledCid;
	}

	private IObservable<string> CreateMyNumberStream(string profileGuid)
	{
		return myPhoneManager.MyInfoOrNullStream(profileGuid)
			.Select(myInfo => myInfo?.Number ?? string.Empty)
			.DistinctUntilChanged();
	}

	private static Direction GetDirection(LocConnection lc, string myNumber)
	{
		// An explicit incoming flag on the connection wins. Otherwise the call counts as incoming
		// only when the remote Dn equals the own number and the connection is ringing; a connected
		// call with a matching Dn is treated as outgoing.
		if (lc.IsIncoming is {} isIncoming)
		{
			return isIncoming ? Direction.Incoming : Direction.Outgoing;
		}
		
		var isRinging = (lc.Other.Dn == myNumber) && lc.ConnectionStatus == LocConnection.Status.Ringing;
		return isRinging ? Direction.Incoming : Direction.Outgoing;
	}

	public IObservable<DateTime?> CreateActivationTimeStream(IObservable<CallState>  callStateStream)
	{
		// Emits null at once, then the UTC time of the first transition to Active. Concat with
		// Never keeps the stream open after that single timestamp, so consumers combining it do
		// not see completion.
		return callStateStream
			.Select(state => state.Status)
			.DistinctUntilChanged()
			.Where(status => status == CallStatus.Active)
			.Take(1)
			.SwitchMap(_ => Observable.Concat(
				Observable.Return(Unit.Default),
				Observable.Never<Unit>()))
			.Select(_ => (DateTime?)DateTime.UtcNow)
			.StartWith((DateTime?)null);
	}

	public IObservable<Result<string>> CreateConferenceHandlingStream(string profileGuid, string callId, IObservable<ICall?> confCallStream, IObservable<LocConnection?> lcStream, ILogger logger)
	{
		// Each new conference call replaces the previous merge attempt. Every step takes only its
		// first value, so a merge is attempted at most once per emitted call. Any thrown exception
		// is turned into a failed Result by ToResult.
		return confCallStream
			.SwitchMap(call =>
			{
				return myPhoneManager.MyInfoOrError(profileGuid)
					.Select(myInfo => myInfo.Number)
					.Take(1)
					.SwitchMap(myNumber => call.GetCallStateStream()
					.Select(state => !(state.Status == CallStatus.Disconnected))
					.Take(1)
					.SwitchMap(callIsAlive =>
					{
						// The check uses the call's first state value only; a disconnected call
						// aborts the merge as an error.
						if (!callIsAlive)
						{
							throw new Exception("Call has has been already disconnected");
						}

						return ObservableEx.CombineLatest(lcStream, call.LcStream)
							.Where(lcSet =>
							{
								var (lc, call) = lcSet;
								// Waits until both connections exist and both are Connected with
								// the Transfer capability; the first such pair triggers the merge.
								if (lc == null || call == null)
								{
									return false;
								}

								var isTransfer = (lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Transfer) && lc.ConnectionStatus == LocConnection.Status.Connected)
								                 && (call.CapabilitiesSet.IsSet(LocConnection.Capabilities.Transfer) && call.ConnectionStatus == LocConnection.Status.Connected);

								return isTransfer;
							})
							.Take(1)
							.SwitchMap(lcSet =>
							{
								var (privLocConnection, secondaryLocConnection) = lcSet;
								// Merging two conferences, or a regular call into a conference as
								// the secondary leg, is rejected as an error.
								if (privLocConnection.Conf is not null 
								    && secondaryLocConnection.Conf is not null)
								{
									throw new Exception("Attempt to merge two conferences");
								}
								
								if (privLocConnection.Conf is null
								    && secondaryLocConnection.Conf is not null)
								{
									throw new Exception("Attempt to merge a regular confStateId and the conference");
								}

								var isConf = privLocConnection.Other.Type == NumberType.Conference;
								var logError = ((Action<Exception>)(e => logger.Error(e, "Failed to create private conference")));
								// When the primary leg is a conference, the merge result reports
								// this call's id; otherwise it reports the merged call's id.
								// Creation errors are logged and completed, so no id is emitted in
								// that case.
								var createCallback = conferenceService.CreatePrivateConf(profileGuid, isConf, [privLocConnection.Id, secondaryLocConnection.Id])
									.OnErrorComplete(logError)
									.Select(_ => isConf ? callId : call.Id);
								return createCallback;
							});
					}))
					.ToResult();
			})
			.Do(result => logger.Debug("Create conference result {CreateConfResult}", result))
			.Replay(1)
			.RefCount();
	}

	public IObservable<Unit> CreateDivertProcessingStream(string profileGuid, IObservable<string> divertNumberStream, IObservable<LocConnection?> lcStream, IObservable<CallState> callStateStream,
		ILogger logger)
	{
		// ConcatMap processes divert numbers one at a time in arrival order. Each number takes a
		// single snapshot of the current state and connection, so a later number waits until the
		// previous divert finishes.
		return divertNumberStream.ConcatMap(number =>
			{
				return Observable.Zip(callStateStream.Take(1), lcStream.Take(1),
						(state, lc) => (state, lc))
					.SwitchMap(data =>
					{
						var lc = data.lc;
						// A missing connection or a missing Divert capability logs an error and
						// completes empty, letting the next queued number proceed.
						if (lc == null)
						{
							logger.Error("DivertProcessing - failed, no local connection available");
							return Observable.Empty<Unit>();
						}

						if (!lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Divert))
						{
							logger.Error("DivertProcessing - failed, diverting is not permitted");
							return Observable.Empty<Unit>();
						}

						var diverted = lcService.Divert(profileGuid, lc.Id, number, false);
						var logError = ((Action<Exception>)((e) => logger.Error(e, "DivertProcessing - failed")));
						return diverted.OnErrorComplete(logError);
					});
			}
		);
	}

	public IObservable<CallCapabilities>
		CreateCallCapabilitiesStream(string profileGuid, IObservable<MergeMode> mergeModeStream, IObservable<LocConnection?> lcStream, IObservable<CallState> callStateStream, bool isRemoteCall)
	{
		// Without an attendant-transfer call the tuple is (null, null), which later disables
		// attendant transfer. Otherwise that call's state and connection are combined.
		IObservable<(CallState state, LocConnection? lc)> attendantTransferCallInfo = mergeModeStream.SwitchMap(mergeMode =>
		{
			if (mergeMode.AttendantTransferCall == null)
			{
				return Observable.Return<(CallState?, LocConnection?)>((null, null));
			}

			var combinedStates = mergeMode.AttendantTransferCall.GetCallStateStream()
				.CombineLatest(mergeMode.AttendantTransferCall.LcStream, (state, lc) => (state, lc));
			return combinedStates;
		}).DistinctUntilChanged();

		IObservable<bool> isConsultativeConferenceModeEnabled = mergeModeStream.Select(mergeMode => mergeMode.ConsultativeConferenceCall is not null);

		// A null session yields null MyInfo; otherwise the merge permission comes from session
		// capabilities and recording permission from the user's info.
		IObservable<MyInfo?> myInfo = myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
			.SwitchMap(session =>
			{
				if (session is null)
				{
					return Observable.Return<MyInfo?>(null);
				}

				return session.State.MyInfoStream.Select(myInfo => new MyInfo(session.Capabilities.CanMergeCallToExistingPrivateConf, myInfo.AllowControlOwnRecordings));
			}).DistinctUntilChanged();

		// Replay(1) with RefCount lets the private-conference flag and the id list share one
		// subscription to the conference service.
		var conferencesStream = conferenceService.GetConferencesStream(profileGuid).Replay(1).RefCount();

		IObservable<bool> hasPrivateConf = conferencesStream
			.Select(conferences => conferences.Any(conf => conf.IsMyPrivate))
			.DistinctUntilChanged();

		IObservable<ReadOnlyList<ConferenceId>> confIds = conferencesStream
			.Select(conferences => conferences.IsEmpty() ? ReadOnlyList<ConferenceId>.Empty : conferences.Select(conf => conf.Id).ToReadOnlyList())
			.DistinctUntilChanged();

		// CombineLatest waits for all eight inputs, so no capabilities are emitted until the
		// device selector and the conference service have each produced a value.
		return callStateStream.CombineLatest(lcStream, attendantTransferCallInfo, isConsultativeConferenceModeEnabled, myInfo, phoneDeviceSelector.SelectedDeviceStream, hasPrivateConf, confIds,
				(state, lc, attendantTransferCallInfo, isConsultativeConferenceModeEnabled, myInfo, phoneDevice, hasPrivateConf, confIds) =>
					CreateCallCapabilities(myInfo, state, lc, attendantTransferCallInfo.state, attendantTransferCallInfo.lc, isConsultativeConferenceModeEnabled, isRemoteCall, phoneDevice, hasPrivateConf, confIds))
			.DistinctUntilChanged();
	}

	private static CallCapabilities CreateCallCapabilities(MyInfo? myInfo, CallState state, LocConnection? lc, CallState? attendantTransferCallState, LocConnection? attendantTransferLc,
		bool isConsultativeConferenceModeEnabled, bool isRemoteCall, PhoneDevice? currentPhoneDevice, bool hasActivePrivateConf, ReadOnlyList<ConferenceId> confIds)
	{
		// A remote call without a connection or user info has no usable controls and gets the
		// empty capability set.
		if (isRemoteCall && (lc is null || myInfo is null))
		{
			return CallCapabilities.Empty;
		}
		
		var canTransfer = lc is not null && CanTransfer(lc.CapabilitiesSet, state);
		var controlsPhoneDevice = currentPhoneDevice?.UaCSTA ?? false;
		// A remote call can transfer only when the selected phone device is controllable via
		// UaCSTA; local calls need only canTransfer.
		var enableTransfer = canTransfer && (!isRemoteCall || controlsPhoneDevice);
		var canAttTransfer = attendantTransferCallState is not null && attendantTransferLc is not null && CanTransfer(attendantTransferLc.CapabilitiesSet, attendantTransferCallState);
		// Recording control requires an active call, permission to control recordings, a remote
		// party that is not a special menu, and the Transfer capability.
		var canRecord = lc is not null && myInfo is not null && state.Status == CallStatus.Active && myInfo.CanControlRecord && lc.Other.Type != NumberType.SpecialMenu 
		                && lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Transfer);
		var allowHoldToggle = !isRemoteCall || controlsPhoneDevice;
		bool isSupportedDestinationNumberType = lc?.Other is
		{
			Type: NumberType.Extension or NumberType.ExternalLine
		};
		AllowedConfAction allowedConfAction = AllowedConfAction.None;
		// For extension or external-line destinations the merge action is chosen in priority
		// order: merge into an existing private conference, create consultatively, or let the user
		// select a method once the call is past initialization and dialing. Other destinations can
		// only manage a conference found among the known conference ids.
		if (isSupportedDestinationNumberType)
		{
			if (myInfo?.CanMergeToConf == true)
			{
				if (canTransfer)
				{
					bool isPending = state.Status is CallStatus.Initialization or CallStatus.Dialing;
					if (hasActivePrivateConf)
					{
						// Private conferences should be always available and there is no need to wait
						allowedConfAction = AllowedConfAction.MergeToPrivateConf;
					}
					else if (isConsultativeConferenceModeEnabled)
					{
						allowedConfAction = AllowedConfAction.CreateConsultatively;
					}
					else if (!hasActivePrivateConf && !isPending)
					{
						allowedConfAction = AllowedConfAction.SelectMethod;
					}
				}
			}
		}
		else if (myInfo is not null && allowHoldToggle && IsMyConference(lc, confIds))
		{
			allowedConfAction = AllowedConfAction.ManageExistingConf;
		}

		var boolcanDivert = lc is not null && lc.CapabilitiesSet.IsSet(LocConnection.Capabilities.Divert);
		// The raw Divert capability and the effective divert permission are reported separately;
		// calls whose originator is a queue cannot be diverted.
		var canDivert = lc is not null && boolcanDivert && (lc.Originator is null || lc.Originator.Type != NumberType.Queue);

		// Because && binds tighter than ||, local calls can always forward, while remote calls
		// need a selected non-mobile device.
		var canForward = !isRemoteCall || currentPhoneDevice is not null && currentPhoneDevice.Type != PhoneDeviceType.Mobile;

		var canHold = CanToggleHold(state, isRemoteCall);

		return new CallCapabilities(
			!isRemoteCall,
			canHold,
			CanSendDtmf(state, isRemoteCall),
			canTransfer,
			enableTransfer,
			attendantTransferCallState is not null,
			canAttTransfer,
			canRecord,
			lc?.RecStatus == LocConnection.RecordingStatus.On,
			allowedConfAction,
			boolcanDivert,
			canDivert,
			canForward);
	}

	/// <summary>
	/// DTMF is offered only for local calls that are dialing or active and not recovering.
	/// </summary>
	private static bool CanSendDtmf(CallState state, bool isRemoteCall)
	{
		if (state.IsRecovering || isRemoteCall)
		{
			return false;
		}

		return state.Status is CallStatus.Dialing or CallStatus.Active;
	}

	/// <summary>
	/// Used for both the main call and the attendant-transfer call, each with its own capabilities
	/// and state.
	/// </summary>
	private static bool CanTransfer(LocConnection.Capabilities capabilitiesSet, CallState callState)
	{
		if (callState.IsRecovering)
		{
			return false;
		}
		
		// The Transfer flag is required, and the call must be in Dialing, Active or Transferring and
		// not recovering.
		return callState.Status is CallStatus.Dialing or CallStatus.Active or CallStatus.Transferring 
		       && capabilitiesSet.HasFlag(LocConnection.Capabilities.Transfer);
	}

	/// <summary>
	/// Remote calls never toggle hold. Local calls can toggle while dialing, active or in the
	/// Transferring status, unless the state's IsTransferring flag is set.
	/// </summary>
	private static bool CanToggleHold(CallState callState, bool isRemoteCall)
	{
		if (isRemoteCall)
		{
			return false;
		}
		
		if (callState.IsTransferring)
		{
			return false;
		}

		return callState.Status is CallStatus.Dialing or CallStatus.Active or CallStatus.Transferring;
	}

	/// <summary>
	/// A connection is counted as our conference only when its remote party is a conference and its
	/// conference state id appears in the ids from the conference service.
	/// </summary>
	private static bool IsMyConference(LocConnection? lc, ReadOnlyList<ConferenceId> confIds)
	{
		if (lc == null || lc.Other.Type != NumberType.Conference || lc.Conf == null)
		{
			return false;
		}

		return confIds.Any(confId => confId == lc.Conf.ConferenceStateId);
	}

	/// <summary>
	/// An unresolved result or a contact without a picture URL gives no URI and an empty path.
	/// Otherwise the absolute URI is fetched first, then the cached avatar path, which starts empty
	/// and falls back to empty on error.
	/// </summary>
	private IObservable<(Uri? absUri, string picsPath)> AvatarLoader(string profileGuid, ILogger logger, ResolutionResult resolutionResult)
	{
		var contact = resolutionResult.Contact;
		if (!resolutionResult.Completed || contact?.PictureUrl is null)
		{
			return Observable.Return<(Uri? absUri, string picsPath)>((null, string.Empty));
		}

		return myPhoneManager.GetAbsoluteUri(profileGuid, contact.PictureUrl)
			.SwitchMap(absUri => avatarsRepository.GetAvatar(profileGuid, contact.PictureUrl)
				.OnErrorReturnItem(string.Empty, e => logger.Error(e, "Failed to get avatar"))
				.StartWith(string.Empty)
				.Select(path => (absUri, path)));
	}

	private CallInfo ToCallInfo(Direction direction, CoreCallInfo? coreCallInfo, LcCallInfo? lcCallInfo, bool resolved, Contact? contact, ConfInfo? confInfo, string picturePath, Uri? pictureUrl,
		bool isFamilyNameFirst, bool prependName)
	{
		// The connection's name and number win over the core call's; the display name may have the
		// facility name prepended depending on the system setting.
		var number = lcCallInfo?.Number ?? coreCallInfo?.Number ?? string.Empty;
		var callName = lcCallInfo?.Name ?? coreCallInfo?.Name ?? string.Empty;
		var display = DidNumberTools.GetDisplayName(callName, number, prependName);
		var name = DidNumberTools.GetFacilitiesFromName(callName, prependName);
		if (number.IsEmpty())
		{
			// hidden cid
			if (display.IsEmpty())
			{
				// An empty number with no display name shows the localized Unknown label.
				display = localizationService.GetString("t_Unknown/Text");
			}
			else
			{
				display = DidNumberTools.RemoveUnwantedColons(display);
			}

			return new CallInfo(
				direction,
				number, resolved, "", name,
				display, display, "", picturePath, false, pictureUrl,
				lcCallInfo?.IsExternalLineCall ?? false,
				IsCrmContact: false,
				IsPhoneBookContact: false,
				CrmUrl: lcCallInfo?.CrmUrl,
				Screening: lcCallInfo?.Screening,
				ConferenceId: null,
				LcId: lcCallInfo?.LcId,
				LcCallId: lcCallInfo?.LcCallId);
		}

		if (confInfo is not null)
		{
			return new CallInfo(
				direction,
				number, resolved, "", "",
				confInfo.Name, confInfo.Name, "", picturePath, false, pictureUrl,
				lcCallInfo?.IsExternalLineCall ?? false, IsCrmContact: false, IsPhoneBookContact: false,
				CrmUrl: lcCallInfo?.CrmUrl,
				Screening: lcCallInfo?.Screening,
				ConferenceId: confInfo.Id,
				LcId: lcCallInfo?.LcId,
				LcCallId: lcCallInfo?.LcCallId);
		}
		else if (contact is not null)
		{
			string extractedName, header;
			bool isCrmContactFound, isEditableContactType;
			// A contact that is itself a conference keeps the raw display as the header. It shows
			// the localized conference label, and a copy of the contact with that label as first
			// name is used, so its display name and initials come from the label.
			if (contact.ExtensionInfo?.NumberType == NumberType.Conference)
			{
				extractedName = string.Empty;
				header = display;
				display = localizationService.GetString("t_BtnConference/Text");
				isCrmContactFound = isEditableContactType = false;
				contact = contact with
				{
					FirstName = display,
					LastName = string.Empty
				};
			}
			else
			{
				// The header orders first and last name per the system setting; extractedName is
				// what remains of the header once the contact's own names are removed.
				header = DidNumberTools.OrderFirstLastName(number, callName, contact, isFamilyNameFirst);
				extractedName = DidNumberTools.RemoveContactName(header, contact.FirstName, contact.LastName);
				
				// CRM-sourced contacts are flagged as such, and External or Personal contacts are
				// passed as editable phone-book contacts. The CRM URL prefers the connection's
				// value over the contact's.
				isCrmContactFound = contact.ContactSource == ContactSource.Crm;
				isEditableContactType = 
					contact.Type
						is ContactType.External or ContactType.Personal;
			}

			return new CallInfo(
				direction,
				number, resolved, contact.GetDisplayName(isFamilyNameFirst, allowNumber: false, allowCompany: true), extractedName,
				header, display, contact.GetInitials(isFamilyNameFirst), picturePath, true, pictureUrl,
				lcCallInfo?.IsExternalLineCall ?? false,
				isCrmContactFound,
				isEditableContactType,
				CrmUrl: lcCallInfo?.CrmUrl ?? contact.CrmContactData,
				Screening: lcCallInfo?.Screening,
				ConferenceId: null,
				LcId: lcCallInfo?.LcId,
				LcCallId: lcCallInfo?.LcCallId);
		}
		else
		{
			return new CallInfo(
				direction,
				number, resolved, "", name,
				display, display, "", picturePath, false, pictureUrl,
				lcCallInfo?.IsExternalLineCall ?? false,
				IsCrmContact: false,
				IsPhoneBookContact: false,
				CrmUrl: lcCallInfo?.CrmUrl,
				Screening: lcCallInfo?.Screening,
				ConferenceId: null,
				LcId: lcCallInfo?.LcId,
				LcCallId: lcCallInfo?.LcCallId);
		}
	}

	/// <summary>
	/// Without a connected session the last-name-first setting defaults to false; a new session
	/// switches to its own system parameters.
	/// </summary>
	private IObservable<bool> CreateFistLastSettingStream(string profileGuid)
	{
		return myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
			.SwitchMap(session => session is not null
				? session.State.SystemParametersStream.Select(sysParam => sysParam.IsLastFirst)
				: Observable.Return(false))
			.DistinctUntilChanged();
	}
	
	/// <summary>
	/// Without a connected session the prepend-name setting defaults to false.
	/// </summary>
	public IObservable<bool> CreateAppendPrependSettingStream(string profileGuid)
	{
		return myPhoneManager.ConnectedSessionOrNullStream(profileGuid)
			.SwitchMap(session => session != null ? session.State.SystemParametersStream.Select(sysParam => sysParam.PrependNameToCID) : Observable.Return(false))
			.DistinctUntilChanged();
	}

	/// <summary>
	/// Snapshot of the connection fields ToCallInfo needs, taken once per combined emission.
	/// </summary>
	private sealed record LcCallInfo(string Name, string Number, int LcId, int LcCallId, string Screening, Uri CrmUrl, bool IsExternalLineCall);

	private sealed record ConfInfo(string Name, ConferenceId Id);

	/// <summary>
	/// Completed marks whether the lookup has finished; Failure counts as finished with no contact,
	/// so the screen stops waiting instead of staying unresolved.
	/// </summary>
	private sealed record ResolutionResult(bool Completed, Contact? Contact)
	{
		public static readonly ResolutionResult Failure = new(Completed: true, Contact: null);
	}

	/// <summary>
	/// Per-session permissions: merging into an existing private conference and controlling own
	/// recordings.
	/// </summary>
	private sealed record MyInfo(bool CanMergeToConf, bool CanControlRecord);
}
