/*
 * Turns dialer UI requests into call operations and exposes the call list, dialer state, error
 * messages and a can-call flag as observables. Public methods only push command records into a
 * subject or a number-load request into another subject, and pipelines built in the constructor do
 * the actual work. Commands flow through one processing stream that picks a handler by record
 * type, and each handler reads the current dialer state, selected call or call list once before
 * acting. Handler failures become Result values that feed the localized error stream. New calls
 * always pass through the profile, device and audio checks before the call manager is asked to
 * dial.
 */
using System.Collections.Immutable;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Data.Voicemail;
using _talraNo.Platform;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Phones;
using _talraNo.Telephony.Ringtone;
using Serilog;
using _talraNo.Data.Network.MyPhone;

namespace _talraNo.Data.Dialer;

public class DialerModelImpl : IDialerModel
{
	/// <summary>
	/// Command records queued by the public methods; the processing stream picks a handler by
	/// matching on the record type.
	/// </summary>
	private interface ICallAction
	{
		public sealed record NewCall(CallInitData Data, bool Voicemail) : ICallAction;

		public sealed record AnswerCall(string CallId) : ICallAction;

		public sealed record DeclineCall(string CallId, bool DivertToVoicemail) : ICallAction;

		public sealed record CommitAction : ICallAction;

		public sealed record BlfCall(string Number, string Name) : ICallAction;

		public sealed record Dtmf(char Code) : ICallAction;

		public sealed record PutOnHold : ICallAction;
	}

	/// <summary>
	/// Says what to do with the last dialed number once it is loaded: dial it again, or just put it
	/// into the dialer input.
	/// </summary>
	private enum LoadNumberPurpose
	{
		Redial,
		SetInput
	}

	private readonly ILogger _log;

	private readonly ICallManager _callManager;

	private readonly IDialerStateService _dialerStateService;

	private readonly ICallSelector _selector;

	/// <summary>
	/// Command queue fed by the public methods; nothing is processed unless the result stream below
	/// is subscribed, which the constructor does.
	/// </summary>
	private readonly Subject<ICallAction> _actionSubj = new Subject<ICallAction>();

	/// <summary>
	/// One Result per processed command; failures are read from here to build ErrorsStream.
	/// </summary>
	private readonly IObservable<Result<ICallAction>> _actionResultStream;

	private readonly Subject<LoadNumberPurpose> _loadNumberSubj = new Subject<LoadNumberPurpose>();

	private readonly IRingtoneManager _ringtoneManager;

	private readonly IMicrophoneService _microphoneService;

	private readonly IVoicemailService _voicemailService;

	private readonly IProfileRegistry _profileRegistry;

	private readonly IProfileSettingsService _profileSettingsService;

	private readonly ILocalizationService _localizationService;

	private readonly IMyPhoneManager _myPhoneManager;

	private readonly IPhoneDeviceSelector _phoneDeviceSelector;

	public IObservable<IEnumerable<CallItem>> CallsItemsStream { get; }

	public IObservable<ICall?> SelectedCallStream { get; }

	public IObservable<DialerState> StateStream { get; }

	public IObservable<string> ErrorsStream { get; }

	public IObservable<ReadOnlyList<PhoneDeviceItem>> PhoneDeviceItems => _phoneDeviceSelector.ItemsStream;

	/// <summary>
	/// True only while an active profile exists and the call manager reports ready; repeats are
	/// removed so subscribers see changes only.
	/// </summary>
	public IObservable<bool> CanMakeCallsStream { get; }

	public DialerModelImpl(ILoggerFactory loggerFactory, ICallManager callManager, ICallSelector selector, IDialerStateService dialerStateService, IRingtoneManager ringtoneManager, IMicrophoneService microphoneService, ILocalizationService localizationService, IProfileRegistry profileRegistry, IVoicemailService voicemailService, IProfileSettingsService profileSettingsService, IMyPhoneManager myPhoneManager, IPhoneDeviceSelector phoneDeviceSelector)
	{
		_log = loggerFactory.Get<DialerModelImpl>();
		_callManager = callManager;
		_selector = selector;
		_dialerStateService = dialerStateService;
		_microphoneService = microphoneService;
		_voicemailService = voicemailService;
		_profileRegistry = profileRegistry;
		_profileSettingsService = profileSettingsService;
		_localizationService = localizationService;
		_myPhoneManager = myPhoneManager;
		_ringtoneManager = ringtoneManager;
		_phoneDeviceSelector = phoneDeviceSelector;
		SelectedCallStream = _selector.SelectedCallStream;
		// Replay(1).RefCount() lets late subscribers get the latest call list at once, and the
		// logging subscription below keeps the shared source connected.
		CallsItemsStream = GetCallItems().Replay(1).RefCount();
		CallsItemsStream.Subscribe(delegate(IEnumerable<CallItem> items)
		{
			_log.Verbose("call items {CallItems}", items);
		});
		StateStream = _dialerStateService.CreateDialerStateStream().Replay(1).RefCount();
		StateStream.Subscribe(delegate(DialerState state)
		{
			_log.Verbose("dialer state {DialerState}", state);
		});
		// Subscribing here starts command processing right away; without it, commands sent to the
		// subject before anyone listens to ErrorsStream would be dropped.
		_actionResultStream = CreateCallActionProcessingStream(StateStream);
		_actionResultStream.Subscribe();
		// Example: an active profile with IsReady false gives false; once IsReady turns true, a
		// single true is emitted.
		CanMakeCallsStream = profileRegistry.GetActiveProfileStream().Select((Profile? profile) => profile != null).DistinctUntilChanged()
			.CombineLatest(callManager.IsReadyStream, (bool hasProfile, bool IsReady) => hasProfile && IsReady)
			.DistinctUntilChanged()
			.Replay(1)
			.RefCount();
		// Each load request reads the active profile once and then its saved last dialed number
		// once; with no profile the number is an empty string, which Redial still passes to
		// MakeCall.
		RxExtensions.SwitchMap(_loadNumberSubj, (LoadNumberPurpose purpose) => profileRegistry.GetActiveProfileStream().Take(1).SwitchMap((Profile? profile) => (profile != null) ? profileSettingsService.Load(profile.GUID, ProfileSettingsRegistry.LastDialedNumber).Take(1) : Observable.Return(string.Empty))
			.Do(delegate(string number)
			{
				switch (purpose)
				{
				case LoadNumberPurpose.Redial:
					MakeCall(number, null, null);
					break;
				case LoadNumberPurpose.SetInput:
					dialerStateService.SetInput(number);
					break;
				default:
					// Reached only for a value outside the two enum members.
					throw new Exception($"Unknown value of LoadNumberPurpose - {purpose}");
				}
			})).Subscribe();
		// Publish().RefCount() shares one error mapping among all subscribers, so each failure is
		// logged once no matter how many listeners there are.
		ErrorsStream = _actionResultStream.Where((Result<ICallAction> result) => result.IsFailure()).Select(delegate(Result<ICallAction> result)
		{
			Exception error = result.GetError();
			_log.Error(error, "action processing error");
			// Localized exceptions are translated through the localization service; other errors
			// fall back to their message, or to an empty string if the error is null.
			return (error is LocalizedException ex) ? ex.GetLocalizedMessage(localizationService) : (error?.Message ?? string.Empty);
		}).Publish()
			.RefCount();
		// Whenever the call list changes, listens to each call's private conference id stream and
		// selects every id it emits, so a conference call becomes the selected one.
		RxExtensions.SwitchMap(_callManager.CallsStream, (ImmutableList<ICall> calls) => Observable.Merge(from call in calls
			select call.PrivateConferenceCallIdStream)).Subscribe(delegate(string callId)
		{
			_selector.Select(callId);
		});
	}

	public void Select(PhoneDevice device)
	{
		_phoneDeviceSelector.SelectDevice(device);
	}

	public void SelectCall(string? callId)
	{
		_selector.Select(callId);
	}

	/// <summary>
	/// A null name becomes an empty string before the command is queued; the call itself is placed
	/// later by the processing stream.
	/// </summary>
	public void MakeCall(string number, string? name, ICallAttachedData? attachedData)
	{
		_actionSubj.OnNext(new ICallAction.NewCall(new CallInitData(number, name ?? string.Empty, attachedData), Voicemail: false));
	}

	public void MakeVoicemailCall(string number, string name)
	{
		_actionSubj.OnNext(new ICallAction.NewCall(new CallInitData(number, name), Voicemail: true));
	}

	public void MakeBlfCall(string number, string name)
	{
		_actionSubj.OnNext(new ICallAction.BlfCall(number, name));
	}

	public void CommitDialpadAction()
	{
		_actionSubj.OnNext(new ICallAction.CommitAction());
	}

	/// <summary>
	/// Loads the last dialed number into the input without dialing; Redial below uses the same
	/// pipeline but dials.
	/// </summary>
	public void LoadNumber()
	{
		_loadNumberSubj.OnNext(LoadNumberPurpose.SetInput);
	}

	public void AnswerCall(string callId)
	{
		_actionSubj.OnNext(new ICallAction.AnswerCall(callId));
	}

	public void DeclineCall(string callId)
	{
		_actionSubj.OnNext(new ICallAction.DeclineCall(callId, DivertToVoicemail: false));
	}

	/// <summary>
	/// Queued as a decline record with the voicemail flag set, so ProcessDeclineAction diverts
	/// instead of disconnecting.
	/// </summary>
	public void DivertCall(string callId)
	{
		_actionSubj.OnNext(new ICallAction.DeclineCall(callId, DivertToVoicemail: true));
	}

	public void SendDtmf(char code)
	{
		_actionSubj.OnNext(new ICallAction.Dtmf(code));
	}

	public void SetInput(string input)
	{
		_dialerStateService.SetInput(input);
	}

	public void SetDialerAction(DialerAction action)
	{
		_dialerStateService.SetDialerAction(action);
	}

	public void Redial()
	{
		_loadNumberSubj.OnNext(LoadNumberPurpose.Redial);
	}

	/// <summary>
	/// Builds one CallItem per call and rebuilds the whole list whenever the call list or the
	/// selected call changes; an empty call list gives an empty item list without watching the
	/// selection.
	/// </summary>
	private IObservable<IEnumerable<CallItem>> GetCallItems()
	{
		// Each call combines five streams, and the outer CombineLatest emits only after every call
		// has produced an item. Facilities "A:B" become two lines "A\nB". Answerable means ringing
		// and able to answer. Signal is shown only when a level exists and the call is active, on
		// hold or held.
		return _callManager.CallsStream.SwitchMap((ImmutableList<ICall> calls) => (!calls.IsEmpty) ? _selector.SelectedCallStream.SwitchMap((ICall? selectedCall) => calls.Select((ICall call) => call.GetResolvedCallInfoStream().CombineLatest(call.GetCallStateStream(), call.ActivationTimeStream, call.SignalLevelStream, call.GetCallCapabilities(), (CallInfo info, CallState state, DateTime? activationTime, SignalLevel? signalLevel, CallCapabilities capabilities) => new CallItem(call.Id, info.Number, info.Name, info.ResolvedName, info.Initials, info.Facilities.Replace(':', '\n'), info.ContactResolved, info.PicturePath ?? string.Empty, info.PictureUrl, info.IsCrmContact, info.CrmUrl, LocalizeStatus(state.Status, state.IsRecovering), state.Status == CallStatus.Ringing, state.Status == CallStatus.Ringing && capabilities.CanAnswer, selectedCall?.Id == call.Id, call.CreatedTime, activationTime, signalLevel, signalLevel.HasValue && state.Status is CallStatus.Active or CallStatus.OnHold or CallStatus.OnHoldAndHeld or CallStatus.Held)).DistinctUntilChanged()).CombineLatest()) : Observable.Return<IList<CallItem>>(ImmutableList<CallItem>.Empty))
			.DistinctUntilChanged();
	}

	/// <summary>
	/// Reconnecting takes precedence over every status; statuses with no matching key get an empty
	/// string rather than a lookup.
	/// </summary>
	private string LocalizeStatus(CallStatus status, bool isRecovering)
	{
		if (isRecovering)
		{
			return _localizationService.GetString("t_Reconnecting/Text");
		}
		// Example: Held maps to the put-on-hold key, while OnHold and OnHoldAndHeld share the
		// on-hold key; any status not listed falls through to empty.
		string stringKey = ((status == CallStatus.Initialization) ? "t_StatusInitializing/Text" : ((status == CallStatus.Dialing) ? "t_Dialing/Text" : ((status == CallStatus.Ringing) ? "t_StatusRinging/Text" : ((status == CallStatus.Activation) ? "t_Loading/Text" : ((status == CallStatus.Active) ? "t_Connected/Text" : ((status == CallStatus.OnHold || status == CallStatus.OnHoldAndHeld) ? "t_OnHold/Text" : ((status != CallStatus.Held) ? ((status == CallStatus.Disconnected) ? "t_Disconnecting/Text" : string.Empty) : "t_PutOnHold/Text")))))));
		if (!stringKey.IsEmpty())
		{
			return _localizationService.GetString(stringKey);
		}
		return string.Empty;
	}

	/// <summary>
	/// Every command is mapped by ConcatMap to its handler's observable, and ToResult wraps the
	/// outcome, so a failing command shows up as a failed Result value in ErrorsStream.
	/// </summary>
	private IObservable<Result<ICallAction>> CreateCallActionProcessingStream(IObservable<DialerState> dialerStateStream)
	{
		return new IObservable<ICallAction>[1] { _actionSubj }.Merge().ConcatMap(delegate(ICallAction action)
		{
			// Each handler returns the command it processed, which becomes the success value of
			// the Result.
			IObservable<Result<ICallAction>> observable = (action switch
			{
				ICallAction.NewCall request2 => ProcessNewCallAction(request2), 
				ICallAction.AnswerCall answerAction => ProcessAnswerCallAction(answerAction), 
				ICallAction.DeclineCall declineAction => ProcessDeclineAction(declineAction), 
				ICallAction.CommitAction => ProcessCommitAction(action), 
				ICallAction.BlfCall request => ProcessBlfCall(request), 
				ICallAction.Dtmf dtmfAction => ProcessDtmfAction(action, dtmfAction), 
				ICallAction.PutOnHold => ProcessHoldAction(action), 
				_ => RxExtensions.Error<ICallAction>(new InvalidOperationException("unknown action")), 
			}).ToResult();
			return observable;
		})
			.Publish()
			.RefCount();
	}

	/// <summary>
	/// Uses the current dialer state and selected call once each; the outcome depends first on
	/// whether a call is selected, then on its state and the dialer mode.
	/// </summary>
	private IObservable<ICallAction> ProcessBlfCall(ICallAction.BlfCall request)
	{
		return StateStream.Take(1).SwitchMap((DialerState dialerState) => SelectedCallStream.Take(1).SwitchMap(delegate(ICall? call)
		{
			// With nothing selected, the BLF target is simply dialed as a new, non-voicemail call.
			if (call == null)
			{
				ICallAction.NewCall callAction = new ICallAction.NewCall(new CallInitData(request.Number, request.Name), Voicemail: false);
				return ProcessNewCallAction(callAction).Select((ICallAction _) => request);
			}
			return call.GetCallStateStream().Take(1).Zip(call.GetCallCapabilities().Take(1), (CallState state, CallCapabilities capabilities) => (state, capabilities)).SwitchMap(delegate((CallState state, CallCapabilities capabilities) stateToCaps)
			{
				CallState state = stateToCaps.state;
				CallCapabilities capabilities = stateToCaps.capabilities;
				// A ringing selected call is diverted to the BLF number, whatever the dialer mode;
				// a missing capability only logs.
				if (state.Status == CallStatus.Ringing)
				{
					return RxExtensions.SingleFromAction(() =>
					{
						if (capabilities.CanDivert)
						{
							call.DivertTo(request.Number);
						}
						else
						{
							_log.Debug("Cannot divert the call - the capability is missing");
						}
						return Unit.Default;
					});
				}
				// In these two modes the selected call is transferred directly to the number if
				// the call allows it.
				if (dialerState.Mode == DialerMode.InCall || dialerState.Mode == DialerMode.Transfer)
				{
					return RxExtensions.SingleFromAction(() =>
					{
						if (capabilities.CanTransfer)
						{
							call.Transfer(request.Number);
						}
						else
						{
							_log.Debug("Cannot transfer the call - the capability is missing");
						}
						return Unit.Default;
					});
				}
				if (dialerState.Mode == DialerMode.AttTransfer)
				{
					return MakeAttendantCall(call, request.Number, request.Name);
				}
				if (dialerState.Mode == DialerMode.Conference)
				{
					return MakePrivateConferenceCall(call, request.Number, request.Name);
				}
				if (dialerState.Mode == DialerMode.AddCall)
				{
					return CheckPermissionsAndMakeCall(new CallInitData(request.Number, request.Name), voicemail: false).Select((Unit _) => Unit.Default);
				}
				// Any other mode, such as NoCalls or Dtmf, completes without doing anything.
				return Observable.Return(Unit.Default);
			}).Select((Unit _) => request);
		}));
	}

	/// <summary>
	/// Acts on the number and name currently in the dialer state, chosen by the dialer mode read
	/// once.
	/// </summary>
	private IObservable<ICallAction> ProcessCommitAction(ICallAction action)
	{
		return StateStream.Take(1).SwitchMap(delegate(DialerState dialerState)
		{
			switch (dialerState.Mode)
			{
			default:
				throw new InvalidDataException("Unknown dialer mode");
			// These modes need no commit work, so the action completes at once.
			case DialerMode.NoCalls:
			case DialerMode.InCall:
			case DialerMode.Dtmf:
				return Observable.Return(action);
			case DialerMode.AddCall:
				return CheckPermissionsAndMakeCall(new CallInitData(dialerState.Number, dialerState.Name), voicemail: false).Select((Unit _) => action);
			// Transfers the selected call to the typed number, then marks the dialer action as
			// committed; with no selected call the command fails.
			case DialerMode.Transfer:
				return SelectedCallStream.Take(1).Select(delegate(ICall? innerCall)
				{
					if (innerCall == null)
					{
						throw new InvalidDataException("Transfer failed, there is no selected attTransferCall");
					}
					innerCall.Transfer(dialerState.Number);
					_dialerStateService.SetDialerAction(DialerAction.Commit);
					return action;
				});
			case DialerMode.AttTransfer:
				return SelectedCallStream.Take(1).SwitchMap(delegate(ICall? innerCall)
				{
					if (innerCall == null)
					{
						throw new InvalidDataException("Transfer failed, there is no selected attTransferCall");
					}
					return MakeAttendantCall(innerCall, dialerState.Number, dialerState.Name).Select((Unit _) => action);
				});
			case DialerMode.Conference:
				return SelectedCallStream.Take(1).SwitchMap(delegate(ICall? innerCall)
				{
					if (innerCall == null)
					{
						throw new InvalidDataException("Creating meeting failed, there is no selected call");
					}
					return MakePrivateConferenceCall(innerCall, dialerState.Number, dialerState.Name).Select((Unit _) => action);
				});
			}
		});
	}

	/// <summary>
	/// Only the first call emitted by the call manager is used. The new call is selected and the
	/// dialer committed before it is linked to the current call for attended transfer.
	/// </summary>
	private IObservable<Unit> MakeAttendantCall(ICall currentCall, string number, string name)
	{
		return _callManager.MakeCall(new CallInitData(number, name)).Take(1).Select(delegate(ICall attTransferCall)
		{
			_selector.Select(attTransferCall.Id);
			_dialerStateService.SetDialerAction(DialerAction.Commit);
			attTransferCall.SelectForAttTransfer(currentCall);
			return Unit.Default;
		});
	}

	/// <summary>
	/// The dialer is committed, the current call creates a private conference with the new call,
	/// and then the new call is selected.
	/// </summary>
	private IObservable<Unit> MakePrivateConferenceCall(ICall currentCall, string number, string name)
	{
		return _callManager.MakeCall(new CallInitData(number, name)).Take(1).Select(delegate(ICall call)
		{
			_dialerStateService.SetDialerAction(DialerAction.Commit);
			currentCall.CreatePrivateConference(call);
			_selector.Select(call.Id);
			return Unit.Default;
		});
	}

	private IObservable<ICallAction> ProcessNewCallAction(ICallAction.NewCall newCallAction)
	{
		return CheckPermissionsAndMakeCall(newCallAction.Data, newCallAction.Voicemail).Select((Unit _) => newCallAction);
	}

	/// <summary>
	/// The number is saved as last dialed before any check, so even a refused call changes what
	/// Redial uses. A missing active profile fails the command.
	/// </summary>
	private IObservable<Unit> CheckPermissionsAndMakeCall(CallInitData initData, bool voicemail)
	{
		return _profileRegistry.GetActiveProfileStream().Take(1).SwitchMap(delegate(Profile? profile)
		{
			if (profile == null)
			{
				throw new Exception("There is no active profile");
			}
			return _profileSettingsService.Save(profile.GUID, ProfileSettingsRegistry.LastDialedNumber, initData.Number).SwitchMap((Unit a) => _phoneDeviceSelector.SelectedDeviceStream.Take(1).SwitchMap(delegate(PhoneDevice? selectedPhoneDev)
			{
				// A selected device that is not this one skips the can-call, dialing-call and
				// audio checks and dials at once.
				if (selectedPhoneDev != null && !selectedPhoneDev.IsSelf)
				{
					return MakeCall(profile.GUID, initData, voicemail);
				}
				return CanMakeCallsStream.Take(1).SwitchMap(delegate(bool canMakeCalls)
				{
					if (!canMakeCalls)
					{
						throw new Exception("Calls are not permitted now");
					}
					return _callManager.HasDialingCallStream().Take(1).SwitchMap(delegate(bool hasDialingCalls)
					{
						// An existing dialing call blocks a second one; the command still ends as
						// a success after only a warning is logged.
						if (hasDialingCalls)
						{
							_log.Warning("Only one dialing call is permitted");
							return Observable.Return(Unit.Default);
						}
						// Audio devices are checked last, just before the call manager is asked to
						// dial.
						return CheckAudioDevices().SwitchMap((Unit _) => MakeCall(profile.GUID, initData, voicemail));
					});
				});
			}));
		});
	}

	/// <summary>
	/// Voicemail calls swap the number for the one the voicemail service returns; a record copy
	/// keeps the name and attached data. Each call produced is selected.
	/// </summary>
	private IObservable<Unit> MakeCall(string profileGuid, CallInitData callInitData, bool voiceMail)
	{
		IObservable<CallInitData> observable2;
		if (voiceMail)
		{
			IObservable<string> observable = _voicemailService.GetVoicemailNumber(profileGuid, callInitData.Number);
			observable2 = observable.Select((string voicemailNumber) => callInitData with
			{
				Number = voicemailNumber
			});
		}
		else
		{
			observable2 = Observable.Return(callInitData);
		}
		return observable2.SwitchMap((CallInitData a) => _callManager.MakeCall(a).Select(delegate(ICall call)
		{
			_selector.Select(call.Id);
			return Unit.Default;
		}));
	}

	/// <summary>
	/// Reads the media devices and microphone status once each and fails with a localized error
	/// when audio is not usable.
	/// </summary>
	private IObservable<Unit> CheckAudioDevices()
	{
		return _callManager.MediaDevicesStream.Take(1).Zip(_microphoneService.GetStatusStream().Take(1), delegate(MediaDevicesState devices, MicrophoneStatus microphoneAccess)
		{
			// Checks run in order: missing capture or no mic access first, then missing playback,
			// then missing permission. Example: no speakers and no permission gives the speaker
			// error.
			if (LinqExtensions.IsEmpty(devices.CaptureDevices) || microphoneAccess == MicrophoneStatus.NoMicAccess)
			{
				throw new LocalizedException("t_WebRtcNotFoundError/Text", "No microphone available");
			}
			if (LinqExtensions.IsEmpty(devices.PlaybackDevices))
			{
				throw new LocalizedException("t_SpeakerNotFound/Text", "No speaker available");
			}
			if (microphoneAccess == MicrophoneStatus.NotPermitted)
			{
				throw new LocalizedException("t_NeedsPermissionMicrophone/Text", "The microphone permission is missing");
			}
			return Unit.Default;
		});
	}

	/// <summary>
	/// Looks up the call in the current call list; an unknown id fails the command. The call is
	/// selected before it is activated.
	/// </summary>
	private IObservable<ICallAction> ProcessAnswerCallAction(ICallAction.AnswerCall answerCallAction)
	{
		return _callManager.CallsStream.Take(1).Select(delegate(ImmutableList<ICall> calls)
		{
			ICall call = calls.FirstOrDefault((ICall c) => c.Id == answerCallAction.CallId) ?? throw new InvalidOperationException("Call does not exist");
			_selector.Select(call.Id);
			call.Activate();
			return answerCallAction;
		});
	}

	/// <summary>
	/// Diverts to voicemail or disconnects with the softphone as source; an unknown id fails the
	/// command.
	/// </summary>
	private IObservable<ICallAction> ProcessDeclineAction(ICallAction.DeclineCall action)
	{
		return _callManager.CallsStream.Take(1).Select(delegate(ImmutableList<ICall> calls)
		{
			ICall call = calls.FirstOrDefault((ICall c) => c.Id == action.CallId) ?? throw new InvalidOperationException("Call does not exist");
			if (action.DivertToVoicemail)
			{
				call.DivertToVoicemail();
			}
			else
			{
				call.Disconnect(CommandSource.Softphone);
			}
			return action;
		});
	}

	/// <summary>
	/// With no selected call the digit is dropped, yet the command still ends as a success.
	/// </summary>
	private IObservable<ICallAction> ProcessDtmfAction(ICallAction action, ICallAction.Dtmf dtmfAction)
	{
		return SelectedCallStream.Take(1).Select(delegate(ICall? call)
		{
			call?.SendDtmf(dtmfAction.Code);
			return action;
		});
	}

	/// <summary>
	/// Holds the selected call; with no selection nothing happens and the action still succeeds.
	/// </summary>
	private IObservable<ICallAction> ProcessHoldAction(ICallAction action)
	{
		return SelectedCallStream.Take(1).Select(delegate(ICall? call)
		{
			call?.Hold();
			return action;
		});
	}
}
