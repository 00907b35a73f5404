using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Conferences;
using _talraNo.Data.Profiles;
using _talraNo.Data.Settings;
using _talraNo.Data.Shell;
using _talraNo.Data.Util;
using _talraNo.Data.Voicemail;
using _talraNo.Platform;
using _talraNo.Telephony;
using _talraNo.Telephony.Core;
using _talraNo.Telephony.Phones;
using Serilog;
using DynamicData;
using static _talraNo.Data.Util.RxExtensions;
using Unit = System.Reactive.Unit;

// ReSharper disable InvertIf

namespace _talraNo.Data.Dialer
{
    /// <summary>
    /// All call actions pass through one serialized queue and report failures as localized texts on
    /// ErrorsStream. The transfer and conference paths that return observables run outside that
    /// queue.
    /// </summary>
    public class DialerModelImpl : IDialerModel
    {
        public DialerModelImpl(
            ILoggerFactory loggerFactory,
            ICallManager callManager,
            ICallSelector selector,
            IDialerStateService dialerStateService,
            IMicrophoneService microphoneService,
            ILocalizationService localizationService, 
            IProfileRegistry profileRegistry,
            IVoicemailService voicemailService,
            IProfileSettingsService profileSettingsService,
            IPhoneDeviceSelector phoneDeviceSelector,
            IConferenceService confService,
            INavigationService navigationService,
            INumberSanitizer numberSanitizer)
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
            _phoneDeviceSelector = phoneDeviceSelector;
            _confService = confService;
            _navigationService = navigationService;
            _numberSanitizer = numberSanitizer;

            // Must be assigned before CallsItemsStream is built and subscribed below. GetCallItems
            // reads this property when the calls stream emits, and that can happen during that
            // Subscribe call.
            SelectedCallStream = _selector.SelectedCallStream;
            
            CallsItemsStream = GetCallItems().Replay(1).RefCount();
            // This logging subscription also keeps the replayed stream connected. Late subscribers
            // get the latest list at once instead of reconnecting the pipeline. The same holds for
            // StateStream below.
            CallsItemsStream.Subscribe(items => _log.Verbose("call items {CallItems}", items));

            StateStream = _dialerStateService.CreateDialerStateStream().Replay(1).RefCount();
            StateStream.Subscribe(state => _log.Verbose("dialer state {DialerState}", state));
            
            // Must come before ErrorsStream, which is built from this field.
            _actionResultStream = CreateCallActionProcessingStream();
            // _actionSubj is a plain Subject, so actions pushed while nothing subscribes are lost.
            // This permanent subscription connects the published pipeline for the object's
            // lifetime, whether or not anyone observes ErrorsStream.
            _actionResultStream.Subscribe();

            // True only while an active profile exists and the call manager is ready.
            // CombineLatest emits nothing until both sources have produced a value.
            CanMakeCallsStream = profileRegistry.GetActiveProfileStream()
                .Select(profile => profile != null)
                .DistinctUntilChanged()
                .CombineLatest(callManager.IsReadyStream, (hasProfile, IsReady) => hasProfile && IsReady)
                .DistinctUntilChanged()
                .Replay(1).RefCount();

            // SwitchMap drops a pending load when a newer request arrives. Only the current
            // profile and its stored number are read. With no active profile the number is an
            // empty string, so Redial then queues a call with an empty number.
            _loadNumberSubj
                .SwitchMap(purpose => profileRegistry.GetActiveProfileStream()
                    .Take(1)
                    .SwitchMap(profile => profile is not null 
                        ? profileSettingsService.Load<string>(profile.Guid, ProfileSettingsRegistry.LastDialedNumber).Take(1) 
                        : Observable.Return(string.Empty))
                    .Do(number =>
                    {
                        switch (purpose)
                        {
                            // Redial goes through MakeCall, so the number passes the same queue
                            // and checks as any other call and is saved again as the last dialed
                            // number.
                            case LoadNumberPurpose.Redial:
                                MakeCall(number); // It's not nice that we use same loading stream for two different purposes
                                break;
                            case LoadNumberPurpose.SetInput:
                                dialerStateService.SetInput(number);
                                break;
                            default:
                                throw new Exception($"Unknown value of LoadNumberPurpose - {purpose}");
                        }
                    }))
                .Subscribe();

            // Not replayed: failures that happen while nobody subscribes are never delivered.
            // Logging and localization sit before Publish, so they run once per failure, not once
            // per subscriber.
            ErrorsStream = _actionResultStream
                .Where(result => result.IsFailure())
                .Select(result =>
                {
                    var error = result.GetError();
                    _log.Error(error, "action processing error");
                    return localizationService.GetErrorText(error);
                })
                .Publish()
                .RefCount();

            // Whenever any current call reports an id on its PrivateConferenceCallIdStream, that
            // id becomes the selected call. SwitchMap re-subscribes to all calls each time the
            // call list changes.
            _callManager.CallsStream
                .SwitchMap(calls => calls.Select(call => call.PrivateConferenceCallIdStream).Merge())
                .Subscribe(callId => selector.Select(callId));
        }

        public IObservable<IEnumerable<CallItem>> CallsItemsStream { get; }

        public IObservable<ICall?> SelectedCallStream { get; }

        public IObservable<DialerState> StateStream { get; }

        public IObservable<string> ErrorsStream { get; }

        public IObservable<ReadOnlyList<PhoneDeviceItem>> PhoneDeviceItems => _phoneDeviceSelector.ItemsStream;

        public void Select(PhoneDevice device)
        {
            _phoneDeviceSelector.SelectDevice(device);
        }

        public IObservable<bool> CanMakeCallsStream { get; }

        public void SelectCall(string callId)
        {
            _selector.Select(callId);
        }

        public void MakeCall(string number, string? name = null, ICallAttachedData? attachedData = null)
        {
            _actionSubj.OnNext(new ICallAction.NewCall(new CallInitData(number, Name: name ?? string.Empty, AttachedData: attachedData), Voicemail: false));
        }

        public void MakeVoicemailCall(string number, string? name = null)
        {
            _actionSubj.OnNext(new ICallAction.NewCall(new CallInitData(number, Name: name), Voicemail: true));
        }

        public void MakeBlfCall(string number, string? name = null)
        {
            _actionSubj.OnNext(new ICallAction.BlfCall(number, name));
        }

        public void CommitDialpadAction()
        {
            _actionSubj.OnNext(new ICallAction.CommitAction());
        }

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
            // Decline and divert share one action. The flag chooses voicemail diversion over
            // disconnecting.
            _actionSubj.OnNext(new ICallAction.DeclineCall(callId, false));
        }

        public IObservable<Unit> DropCall()
        {
            // The same pick as the decline hotkey: a selected call first, otherwise the first listed one.
            return CallsItemsStream.Take(1)
                .Do(callItems =>
                {
                    var callItem = callItems.OrderBy(x => !x.IsSelected).FirstOrDefault();
                    if (callItem != null)
                    {
                        DeclineCall(callItem.Id);
                    }
                })
                .SelectUnit();
        }

        public void DivertCall(string callId)
        {
            _actionSubj.OnNext(new ICallAction.DeclineCall(callId, true));
        }

        /// <summary>
        /// Cold: nothing happens until subscribed, but a null number throws at once. With no
        /// selected call it completes without dialing. The call goes straight to MakeAttendantCall,
        /// outside the action queue, so no permission or audio checks run and the last dialed
        /// number is not saved.
        /// </summary>
        public IObservable<Unit> PerformAttendedTransfer(string number)
        {
            ArgumentNullException.ThrowIfNull(number, nameof(number));
            return SelectedCallStream
                .Take(1)
                .SwitchMap(call => call is null
                    ? Observable.Return(Unit.Default)
                    : MakeAttendantCall(call, number, string.Empty));
        }

        public void SendDtmf(char code)
        {
            _actionSubj.OnNext(new ICallAction.Dtmf(code));
        }

        /// <summary>
        /// sets the input number for upcoming call.
        /// </summary>
        /// <param name="input">the input number.</param>
        public void SetInput(string input)
        {
            _dialerStateService.SetInput(input);
        }

        /// <summary>
        /// Conference actions are resolved against the selected call's capabilities. Every other
        /// action goes straight to the dialer state service.
        /// </summary>
        public IObservable<Unit> SetDialerAction(DialerAction dialerAction)
        {
            switch (dialerAction)
            {
                case DialerAction.PerformAllowedConferenceAction
                    or DialerAction.ConsultativeConference
                    or DialerAction.DirectConference:
                    return ProcessConferenceAction(dialerAction);

                default:
                    return SingleFromAction(() => _dialerStateService.SetDialerAction(dialerAction));
            }
        }

        /// <summary>
        /// Uses one snapshot of the selected call and of its capabilities. With no selected call,
        /// or AllowedConfAction.None, it completes without effect. An unknown AllowedConfAction
        /// value reaches the subscriber as an error.
        /// </summary>
        IObservable<Unit> ProcessConferenceAction(DialerAction dialerAction)
        {
            return _selector.SelectedCallStream
                .Take(1)
                .SwitchMap(selectedCall =>
                {
                    if (selectedCall is null)
                    {
                        return Observable.Return(Unit.Default);
                    }

                    return selectedCall
                        .GetCallCapabilities()
                        .Take(1)
                        .SwitchMap(callCapabilities => callCapabilities.AllowedConfAction switch
                        {
                            AllowedConfAction.None => Observable.Return(Unit.Default),
                            AllowedConfAction.SelectMethod => InitConversationalCall(dialerAction),
                            AllowedConfAction.CreateConsultatively => CreateConsultativeConference(selectedCall),
                            AllowedConfAction.MergeToPrivateConf => MergeToPrivateConf(selectedCall),
                            AllowedConfAction.ManageExistingConf => ManageExistingConf(selectedCall),
                            _ => throw new ArgumentOutOfRangeException(nameof(callCapabilities))
                        });
                });
        }

        public void Redial()
        {
            _loadNumberSubj.OnNext(LoadNumberPurpose.Redial);
        }

        /// <summary>
        /// Reached only when the call lets the user choose the method, so the caller must name
        /// ConsultativeConference or DirectConference. The generic PerformAllowedConferenceAction
        /// is rejected with an exception.
        /// </summary>
        private IObservable<Unit> InitConversationalCall(DialerAction dialerAction)
        {
            if (dialerAction is DialerAction.PerformAllowedConferenceAction)
            {
                throw new InvalidOperationException("Only selected conference method is expected here.");
            }
            return SingleFromAction(() => _dialerStateService.SetDialerAction(dialerAction));
        }

        /// <summary>
        /// Opens the management page of the conference this call belongs to. With no conference id,
        /// or no matching conference in the list, it completes without navigating. Errors are
        /// logged and end the sequence as a normal completion.
        /// </summary>
        private IObservable<Unit> ManageExistingConf(ICall call)
        {
            return call
                .GetResolvedCallInfoStream()
                .Take(1)
                .SwitchMap(info =>
                {
                    if (!info.ConferenceId.HasValue)
                    {
                        return Observable.Return(Unit.Default);
                    }

                    return _confService
                        .GetConferencesStream(call.ProfileGuid)
                        .Take(1)
                        .Do(conferences =>
                        {
                            var conf = conferences.FirstOrDefault(conf => conf.Id == info.ConferenceId.Value);
                            if (conf is not null)
                            {
                                _navigationService.NavigateToConferencePage(conf);
                            }
                        })
                        .SelectUnit();
                })
                .OnErrorComplete(e => _log.Error(e, "Failed to switch to the conf management page"));
        }

        /// <summary>
        /// Order: transfer the selected call to the private conference number, wait up to 5 seconds
        /// for it to disconnect, then select the call already in the conference marked IsMyPrivate.
        /// If no such call is found, dial the number as a new call. If the wait times out, nothing
        /// further happens. Errors are logged and turned into completion.
        /// </summary>
        private IObservable<Unit> MergeToPrivateConf(ICall call)
        {
            return _confService
                .GetNumberToJoinPrivateConf(call.ProfileGuid)
                .SwitchMap(privateConfNumber =>
                {
                    call.Transfer(privateConfNumber);
                    return WaitForDisconnect(call)
                        .SwitchMap(_ => GetPrivateConferenceCall(call.ProfileGuid))
                        .SwitchMap(confCall =>
                        {
                            if (confCall is not null)
                            {
                                return SingleFromAction(() => _selector.Select(confCall.Id));
                            }

                            // There is no private conference call yet, so create a new one
                            var initData = new CallInitData(Number: privateConfNumber, Name: string.Empty);
                            return CheckPermissionsAndMakeCall(initData, voicemail: false);
                        });
                })
                .OnErrorComplete(ex => _log.Error(ex, "Failed to merge the call to the private conf"))
                .SelectUnit();
        }

        /// <summary>
        /// Zip pairs exactly one conference list with one call-info snapshot. Returns null when no
        /// conference has IsMyPrivate set or no call carries its id. If either source completes
        /// without a value, nothing is emitted and the merge stops there.
        /// </summary>
        IObservable<ICall?> GetPrivateConferenceCall(string profileGuid)
        {
            var conferencesStream = _confService
                .GetConferencesStream(profileGuid)
                .Take(1);

            return conferencesStream.Zip(
                _callManager.AllCallInfoStream.Take(1),
                (conferences, allCallInfo) =>
                {
                    var privateConf = conferences.FirstOrDefault(conf => conf.IsMyPrivate);
                    if (privateConf is null)
                    {
                        return null;
                    }

                    return allCallInfo
                        .FirstOrDefault(ci => ci.Info.ConferenceId == privateConf.Id)?.Call;
                });
        }

        /// <summary>
        /// Emits once the call state reaches Disconnected. Other states switch to Never, so the
        /// wait continues. A state stream that completes without ever emitting counts as
        /// disconnected. If 5 seconds pass without that, the sequence completes empty and the
        /// callers' SwitchMap never runs.
        /// </summary>
        static IObservable<Unit> WaitForDisconnect(ICall call)
        {
            return call
                .GetCallStateStream()
                .SwitchMap(state => state.Status == CallStatus.Disconnected
                    ? Observable.Return(Unit.Default)
                    : Observable.Never<Unit>())
                .DefaultIfEmpty(Unit.Default)
                .Take(1)
                .Timeout(
                    TimeSpan.FromSeconds(5),
                    Observable.Empty<Unit>()); // Just don't call CheckPermissionsAndMakeCall and finish
        }

        /// <summary>
        /// An empty call list is answered directly with an empty list, because CombineLatest over
        /// no sources would not produce one. Otherwise there is one item stream per call, rebuilt
        /// whenever the call list or the selected call changes, since selection is baked into each
        /// item. A list is emitted only after each of every call's five source streams has produced
        /// a value.
        /// </summary>
        private IObservable<IEnumerable<CallItem>> GetCallItems()
        {
            // in case there are no calls, emit an empty list.
            // otherwise, check the currently selected call and return a list with the call items.
            return _callManager.CallsStream
                .SwitchMap(calls =>
                    {
                        if (calls.IsEmpty)
                        {
                            return Observable.Return(ImmutableList<CallItem>.Empty);
                        }

                        return SelectedCallStream.SwitchMap(selectedCall =>
                        {
                            var list = calls.Select(call =>
                                call.GetResolvedCallInfoStream()
                                    .CombineLatest(
                                        call.GetCallStateStream(),
                                        call.ActivationTimeStream,
                                        call.SignalLevelStream,
                                        call.GetCallCapabilities(),
                                        (info, state, activationTime, signalStrength, capabilities) =>
                                            // Selection compares call ids case-insensitively.
                                            // The signal level shows only for a connected call.
                                            new CallItem(call.Id, info.Number, info.DisplayName, info.ResolvedName,
                                                info.LcName, info.Initials, info.Facilities.Replace(':', '\n'),
                                                info.ContactResolved, info.PicturePath, info.PictureUrl, info.IsCrmContact,
                                                info.IsPhoneBookContact, info.ConferenceId != null, info.Screening ?? string.Empty,
                                                info.CrmUrl, LocalizeStatus(state.Status, state.IsRecovering),
                                                state.Status == CallStatus.Ringing,
                                                state.Status == CallStatus.Ringing && capabilities.CanAnswer, info.HasContact,
                                                selectedCall != null && call.Id.Equals(selectedCall.Id, StringComparison.OrdinalIgnoreCase),
                                                info.IsExternalLineCall, call.CreatedTime, activationTime, signalStrength,
                                                signalStrength.HasValue && state.Status is CallStatus.Active or CallStatus.OnHold or CallStatus.OnHoldAndHeld or CallStatus.Held)
                                    )
                                    .DistinctUntilChanged()).ToList();

                            return list.CombineLatest();
                        });
                    })
                .DistinctUntilChanged();
        }

        /// <summary>
        /// Recovery overrides the status text. A status without a key gives an empty string, with
        /// no lookup.
        /// </summary>
        string LocalizeStatus(CallStatus status, bool isRecovering)
        {
            if (isRecovering)
            {
                return _localizationService.GetString("t_Reconnecting/Text");
            }
            string lStatus = status switch
            {
                CallStatus.Initialization => "t_StatusInitializing/Text",
                CallStatus.Dialing => "t_Dialing/Text",
                CallStatus.Ringing => "t_StatusRinging/Text",
                CallStatus.Activation => "t_Loading/Text",
                CallStatus.Active => "t_Connected/Text",
                CallStatus.OnHold or CallStatus.OnHoldAndHeld => "t_OnHold/Text",
                CallStatus.Held => "t_PutOnHold/Text",
                CallStatus.Disconnected => "t_Disconnecting/Text",
                _ => string.Empty
            };

            return lStatus.IsEmpty() ? string.Empty : _localizationService.GetString(lStatus);
        }

        private interface ICallAction
        {
            public sealed record NewCall(CallInitData Data, bool Voicemail) : ICallAction;

            public sealed record AnswerCall(string CallId) : ICallAction;

            public sealed record DeclineCall(string CallId, bool DivertToVoicemail) : ICallAction;

            public sealed record CommitAction : ICallAction;

            public sealed record BlfCall(string Number, string? Name) : ICallAction;

            public sealed record Dtmf(char Code) : ICallAction;

            public sealed record PutOnHold: ICallAction;
        }

        private IObservable<Result<ICallAction>> CreateCallActionProcessingStream()
        {
            // Actions run strictly one after another. ConcatMap does not start the next action
            // until the previous action's observable completes, so an action whose inner stream
            // never completes holds up every later one. Each outcome, success or failure, is
            // wrapped by ToResult so ErrorsStream can pick out the failures.
            return new[] { _actionSubj }
                .Merge()
                .ConcatMap(action =>
                {
                    IObservable<ICallAction> result = action switch
                    {
                        ICallAction.NewCall newCallAction => ProcessNewCallAction(newCallAction),
                        ICallAction.AnswerCall answerCallAction => ProcessAnswerCallAction(answerCallAction),
                        ICallAction.DeclineCall declineAction => ProcessDeclineAction(declineAction),
                        ICallAction.CommitAction => ProcessCommitAction(action),
                        ICallAction.BlfCall blfCall => ProcessBlfCall(blfCall),
                        ICallAction.Dtmf dtmfAction => ProcessDtmfAction(action, dtmfAction),
                        ICallAction.PutOnHold => ProcessHoldAction(action),
                        _ => Error<ICallAction>(new InvalidOperationException("unknown action"))
                    };

                    return result.ToResult();
                })
                .Publish()
                .RefCount();
        }

        /// <summary>
        /// The dialer state and the selected call are each sampled once. Precedence: with no
        /// selected call, a new call is placed through the full checks. A ringing selected call is
        /// diverted to the number. Otherwise the dialer mode decides: InCall and Transfer do a
        /// blind transfer with the sanitized number, then come attended transfer, consultative
        /// conference, direct conference and AddCall. Any other mode does nothing. A missing divert
        /// or transfer capability is only logged at Debug and does not count as a failure.
        /// </summary>
        private IObservable<ICallAction> ProcessBlfCall(ICallAction.BlfCall request)
        {
            return StateStream
                .Take(1)
                .SwitchMap(dialerState =>
                    SelectedCallStream
                        .Take(1)
                        .SwitchMap(call =>
                        {
                            if (call == null)
                            {
                                var action = new ICallAction.NewCall(new CallInitData(request.Number, request.Name), false);
                                return ProcessNewCallAction(action).Select(_ => request);
                            }

                            return call.GetCallStateStream()
                                .Take(1)
                                .Zip(call.GetCallCapabilities().Take(1), (state, capabilities) => (state, capabilities))
                                .SwitchMap(stateToCaps =>
                                {
                                    var (state, capabilities) = stateToCaps;

                                    if (state.Status == CallStatus.Ringing)
                                    {
                                        return SingleFromAction(() =>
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

                                    if (dialerState.Mode is DialerMode.InCall or DialerMode.Transfer)
                                    {
                                        return SingleFromAction(() =>
                                        {
                                            if (capabilities.CanTransfer)
                                            {
                                                call.Transfer(_numberSanitizer.SanitizeNumber(request.Number));
                                            }
                                            else
                                            {
                                                _log.Debug("Cannot transfer the call - the capability is missing");
                                            }

                                            return Unit.Default;
                                        });
                                    }

                                    if(dialerState.Mode is DialerMode.AttTransfer)
                                    {
                                        return MakeAttendantCall(call, request.Number, request.Name);
                                    }

                                    if (dialerState.Mode is DialerMode.ConsultativeConference)
                                    {
                                        return MakeConsultativeConferenceCall(call, request.Number, request.Name);
                                    }
                                    
                                    if (dialerState.Mode is DialerMode.DirectConference)
                                    {
                                        return CreateDirectConference(call, request.Number, request.Name);
                                    }

                                    if (dialerState.Mode is DialerMode.AddCall)
                                    {
                                        return CheckPermissionsAndMakeCall(new CallInitData(request.Number, request.Name), voicemail: false).Select(_ => Unit.Default);
                                    }

                                    return Observable.Return(Unit.Default);
                                })
                                .Select(_ => request);
                        }))
                    ;
        }

        /// <summary>
        /// Commit does nothing in NoCalls, InCall and Dtmf modes. In the other modes a missing
        /// selected call throws, which becomes a failure Result and an error text.
        /// </summary>
        private IObservable<ICallAction> ProcessCommitAction(ICallAction action)
        {
            return StateStream
                .Take(1)
                .SwitchMap(dialerState =>
                {
                    switch (dialerState.Mode)
                    {
                        case DialerMode.NoCalls:
                        case DialerMode.InCall:
                        case DialerMode.Dtmf:
                            return Observable.Return(action);

                        case DialerMode.AddCall:
                            // Dials the number and name currently held in the dialer state,
                            // through the full checks.
                            return CheckPermissionsAndMakeCall(new CallInitData(dialerState.Number, dialerState.Name), voicemail: false)
                                .Select(_ => action);

                        case DialerMode.Transfer:
                            return _selector.SelectedCallStream
                                .Take(1)
                                .Select(selectedCall =>
                                {
                                    if (selectedCall is null)
                                    {
                                        throw new InvalidOperationException("Selected call is null.");
                                    }
                                    // The blind transfer uses the sanitized number. The dialer
                                    // action is committed only after Transfer returns.
                                    selectedCall.Transfer(_numberSanitizer.SanitizeNumber(dialerState.Number));
                                    _dialerStateService.SetDialerAction(DialerAction.Commit);
                                    return action;
                                });

                        case DialerMode.AttTransfer:
                            return SelectedCallStream
                                .Take(1)
                                .SwitchMap(selectedCall =>
                                {
                                    if (selectedCall is null)
                                    {
                                        throw new InvalidOperationException("Selected call is null.");
                                    }
                                    return MakeAttendantCall(selectedCall, dialerState.Number, dialerState.Name)
                                        .Select(_ => action);
                                });

                        case DialerMode.ConsultativeConference:
                            return SelectedCallStream
                                .Take(1)
                                .SwitchMap(selectedCall =>
                                {
                                    if (selectedCall is null)
                                    {
                                        throw new InvalidOperationException("Selected call is null.");
                                    }
                                    return MakeConsultativeConferenceCall(selectedCall, dialerState.Number, dialerState.Name)
                                        .Select(_ => action);
                                });

                        case DialerMode.DirectConference:
                            return SelectedCallStream
                                .Take(1)
                                .SwitchMap(selectedCall =>
                                {
                                    if (selectedCall is null)
                                    {
                                        throw new InvalidOperationException("Selected call is null.");
                                    }
                                    return CreateDirectConference(selectedCall, dialerState.Number, dialerState.Name)
                                        .Select(_ => action);
                                });

                        default:
                            throw new ArgumentOutOfRangeException($"Unknown dialer mode {dialerState.Mode}");
                    }
                })
                ;
        }

        /// <summary>
        /// Only the first call from MakeCall is used. Order: select the new call, commit the dialer
        /// action, then link the new call to the original one for attended transfer. Dials directly
        /// through the call manager, so no profile, permission or audio checks run and the last
        /// dialed number is not saved.
        /// </summary>
        private IObservable<Unit> MakeAttendantCall(ICall? selectedCall, string number, string name)
        {
            return _callManager.MakeCall(new CallInitData(Number: number, Name: name))
                .Take(1)
                .Select(newCall =>
                {
                    _selector.Select(newCall.Id);
                    _dialerStateService.SetDialerAction(DialerAction.Commit);
                    newCall.EnableAttendantTransferMode(selectedCall);
                    return Unit.Default;
                });
        }

        /// <summary>
        /// Same sequence and same missing checks as MakeAttendantCall, but the new call is linked
        /// for a consultative conference.
        /// </summary>
        private IObservable<Unit> MakeConsultativeConferenceCall(ICall? selectedCall, string number, string name)
        {
            return _callManager.MakeCall(new CallInitData(Number: number, Name: name))
                .Take(1)
                .Select(newCall =>
                {
                    _selector.Select(newCall.Id);
                    _dialerStateService.SetDialerAction(DialerAction.Commit);
                    newCall.EnableConsultativeConferenceMode(selectedCall);

                    return Unit.Default;
                });
        }

        /// <summary>
        /// selectedCall must be non-null; both callers check this before calling. After the private
        /// conference is created from the two calls, consultative conference mode is turned off on
        /// every current call.
        /// </summary>
        private IObservable<Unit> CreateDirectConference(ICall? selectedCall, string number, string name)
        {
            return _callManager.MakeCall(new CallInitData(Number: number, Name: name))
                .Take(1)
                .Do(newCall =>
                {
                    _dialerStateService.SetDialerAction(DialerAction.Commit);
                    selectedCall!.CreatePrivateConference(newCall);
                    _selector.Select(newCall.Id);
                })
                .SwitchMap(_ => DisableAllConsultativeConferenceMergeModes())
                .SelectUnit();
        }

        private IObservable<Unit> CreateConsultativeConference(ICall selectedCall)
        {
            return selectedCall
                .CreateConsultativeConference()
                .Take(1)
                .SwitchMap(_ => DisableAllConsultativeConferenceMergeModes())
                .SelectUnit();
        }

        /// <summary>
        /// Acts on one snapshot of the call list. Calls added later keep their mode.
        /// </summary>
        private IObservable<Unit> DisableAllConsultativeConferenceMergeModes()
        {
            return _callManager.CallsStream
                .Take(1)
                .Select(calls =>
                {
                    foreach (var call in calls)
                    {
                        call.DisableConsultativeConferenceMode();
                    }
                    return Unit.Default;
                });
        }

        private IObservable<ICallAction> ProcessNewCallAction(ICallAction.NewCall newCallAction)
        {
            return CheckPermissionsAndMakeCall(newCallAction.Data, newCallAction.Voicemail)
                .Select(_ => newCallAction);
        }

        /// <summary>
        /// Order matters. An active profile is required, and the number is saved as last dialed
        /// before any other check, so even a rejected attempt changes what Redial dials. The
        /// permission, single-dialing-call and audio checks apply only when the selected phone
        /// device is this client (none selected, or IsSelf). Calls placed on another device skip
        /// them.
        /// </summary>
        IObservable<Unit> CheckPermissionsAndMakeCall(CallInitData initData, bool voicemail)
        {
            return _profileRegistry.GetActiveProfileStream()
                .Take(1)
                .SwitchMap(profile =>
                {
                    if (profile == null)
                    {
                        throw new Exception("There is no active profile");
                    }

                    return _profileSettingsService.Save(profile.Guid,
                            ProfileSettingsRegistry.LastDialedNumber,
                            initData.Number)
                        .SwitchMap(_ =>
                        {
                            return _phoneDeviceSelector.SelectedDeviceStream.Take(1)
                                .SwitchMap(selectedPhoneDev =>
                                {
                                    if (selectedPhoneDev == null || selectedPhoneDev.IsSelf)
                                    {
                                        return CanMakeCallsStream
                                            .Take(1)
                                            .SwitchMap(canMakeCalls =>
                                            {
                                                if (!canMakeCalls)
                                                {
                                                    throw new Exception("Calls are not permitted now");
                                                }
                                                return _callManager.HasDialingCallStream()
                                                    .Take(1)
                                                    .SwitchMap(hasDialingCalls =>
                                                    {
                                                        // When another call is already dialing, this request
                                                        // ends quietly with a warning. It is reported as
                                                        // success, not as an error.
                                                        if (hasDialingCalls)
                                                        {
                                                            _log.Warning("Only one dialing call is permitted");
                                                            return Observable.Return(Unit.Default);
                                                        }

                                                        return CheckAudioDevices()
                                                            .SwitchMap(_ =>
                                                                    MakeCall(profile.Guid, initData, voicemail));
                                                    });
                                            });
                                    }
                                    else
                                    {
                                        return MakeCall(profile.Guid, initData, voicemail);
                                    }
                                });
                        });
                });
        }

        /// <summary>
        /// For voicemail, the number is replaced by the one the voicemail service returns for it.
        /// Every call the call manager emits becomes the selected call.
        /// </summary>
        IObservable<Unit> MakeCall(string profileGuid, CallInitData callInitData, bool voiceMail)
        {
            IObservable<CallInitData> initDataStream;
            if(voiceMail)
            {
                initDataStream = _voicemailService.GetVoicemailNumber(profileGuid, callInitData.Number)
                                                        .Select(voicemailNumber => callInitData with { Number = voicemailNumber });
            } else
            {
                initDataStream = Observable.Return(callInitData);
            }

            return initDataStream
                .SwitchMap(initData =>
                {
                    return _callManager.MakeCall(initData)
                        .Select(call =>
                        {
                            _selector.Select(call.Id);
                            return Unit.Default;
                        });
                });
        }

        /// <summary>
        /// Checks run in this order, so a missing microphone is reported before a missing speaker,
        /// and both before a missing permission. Zip needs one value from each source. If either
        /// completes empty, nothing is emitted and no call is placed, without any error.
        /// </summary>
        IObservable<Unit> CheckAudioDevices()
        {
            return _callManager.MediaDevicesStream.Take(1)
                .Zip(_microphoneService.GetStatusStream().Take(1),
                    (devices, microphoneAccess) =>
                    {
                        if (devices.CaptureDevices.IsEmpty() || microphoneAccess ==
                            MicrophoneStatus.NotAvailable)
                            throw new LocalizedException("t_WebRtcNotFoundError/Text", "No microphone available");

                        if (devices.PlaybackDevices.IsEmpty())
                            throw new LocalizedException("t_SpeakerNotFound/Text", "No speaker available");

                        if (microphoneAccess == MicrophoneStatus.NotPermitted)
                            throw new LocalizedException("t_NeedsPermissionMicrophone/Text",
                                "The microphone permission is missing");

                        return Unit.Default;
                    });
        }

        /// <summary>
        /// An unknown call id throws, which surfaces as a failure Result. The call is selected
        /// before it is activated.
        /// </summary>
        IObservable<ICallAction> ProcessAnswerCallAction(ICallAction.AnswerCall answerCallAction)
        {
            return _callManager.CallsStream
                .Take(1)
                .Select(calls =>
                {
                    var call = calls.FirstOrDefault(call => call.Id == answerCallAction.CallId)
                               ?? throw new InvalidOperationException("Call does not exist");
                    _selector.Select(call.Id);
                    call.Activate();
                    return answerCallAction;
                });
        }

        IObservable<ICallAction> ProcessDeclineAction(ICallAction.DeclineCall action)
        {
            return _callManager.CallsStream
                .Take(1)
                .Select(calls =>
                {
                    var call = calls.FirstOrDefault(call => call.Id == action.CallId)
                               ?? throw new InvalidOperationException("Call does not exist");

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
        /// With no selected call the tone is dropped silently and the action still counts as a
        /// success.
        /// </summary>
        IObservable<ICallAction> ProcessDtmfAction(ICallAction action, ICallAction.Dtmf dtmfAction)
        {
            return SelectedCallStream
                .Take(1)
                .Select(call =>
                {
                    call?.SendDtmf(dtmfAction.Code);
                    return action;
                });
        }

        /// <summary>
        /// With no selected call nothing is put on hold and the action still counts as a success.
        /// </summary>
        IObservable<ICallAction> ProcessHoldAction(ICallAction action)
        {
            return SelectedCallStream
                .Take(1)
                .Select(call =>
                {
                    call?.Hold();
                    return action;
                });
        }

        readonly ILogger _log;
        readonly ICallManager _callManager;
        readonly IDialerStateService _dialerStateService;
        readonly ICallSelector _selector;
        readonly Subject<ICallAction> _actionSubj = new(); // Dialer actions come here
        readonly IObservable<Result<ICallAction>> _actionResultStream;
        readonly IMicrophoneService _microphoneService;
        readonly IVoicemailService _voicemailService;
        readonly IProfileRegistry _profileRegistry;
        readonly IProfileSettingsService _profileSettingsService;
        readonly ILocalizationService _localizationService;
        readonly IPhoneDeviceSelector _phoneDeviceSelector;
        readonly IConferenceService _confService;
        readonly Subject<LoadNumberPurpose> _loadNumberSubj = new();
        readonly INavigationService _navigationService;
        readonly INumberSanitizer _numberSanitizer;

        private enum LoadNumberPurpose
        {
            Redial,
            SetInput
        }
    }
}
